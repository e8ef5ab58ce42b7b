/*
 * Declares an empty UserRights class and DataRight, which pairs a DataRightType with a list of
 * strings.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 用户权限
    /// </summary>
    public class UserRights {
    }

    /// <summary>
    /// 数据权限
    /// </summary>
    public class DataRight {
        public DataRightType dataRightType;
        public List<string> typeList = new List<string>();
    }
}
