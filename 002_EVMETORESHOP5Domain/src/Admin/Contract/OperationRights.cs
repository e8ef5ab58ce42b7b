/*
 * Defines two shapes of one menu function's permission record. OperationRights keeps the grant
 * flags as bool and every member as a public field, while t_OperationRights mirrors the same names
 * as properties with the flags typed as string.
 */
namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 功能权限
    /// </summary>
    public class OperationRights {
        public string funcId;
        public string funcName;
        public string moduleId;
        public string moduleName;
        public string menuId;
        public string menuName;
        public string menuUrl;
        public string menuType;
        public string menuParameter;
        public string net_flag; //是否挂在网站
        public string net_open_parameter;//网站打开参数
        public bool openGrant; //访问
        public bool editGrant;
        public bool deleteGrant;
        public bool approveGrant;
        public bool settingGrant;
        public bool printGrant;
        public bool exportGrant;
        public bool changePriceGrant;
        public bool printSetGrant;
        public decimal order;
        public bool stopSheet; //是否允许关闭单据
    }

    public class t_OperationRights {
        public string funcId { get; set; }
        public string funcName { get; set; }
        public string moduleId { get; set; }
        public string moduleName { get; set; }
        public string menuId { get; set; }
        public string menuName { get; set; }
        public string menuUrl { get; set; }
        public string menuType { get; set; }
        public string menuParameter { get; set; }
        public string net_flag { get; set; }
        public string net_open_parameter { get; set; }
        /// <summary>
        /// Grant flags are strings here, so how their text maps onto the bool flags of
        /// OperationRights is left to the code that converts between them.
        /// </summary>
        public string openGrant { get; set; }
        public string editGrant { get; set; }
        public string deleteGrant { get; set; }
        public string approveGrant { get; set; }
        public string settingGrant { get; set; }
        public string printGrant { get; set; }
        public string exportGrant { get; set; }
        public string changePriceGrant { get; set; }
        public string printSetGrant { get; set; }
        public decimal order { get; set; }
        /// <summary>
        /// stopSheet stays a field while its neighbours are properties, so Type.GetProperties and
        /// property-based binding do not see it.
        /// </summary>
        public string stopSheet;  //是否允许关闭单据
    }
}
