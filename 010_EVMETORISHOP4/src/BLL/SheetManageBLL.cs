using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 单据与小票的公用设置
    /// </summary>
    public class SheetManageBLL
    {
        private readonly SheetManageDAL _dal = new SheetManageDAL();

        /// <summary>
        /// 机构的小票打印设置：print_type（1 热敏，2 打印机风格）、com_no（端口）、cutpaper_order（切纸指令，逗号分隔的字符码）；
        /// 没有设置时为空表
        /// </summary>
        public DataTable GetPosPrintInfo(string branchNo)
        {
            return _dal.GetPosPrintInfo(branchNo);
        }
    }
}
