/*
 * Reads and writes system settings keyed by variable id. Display formats, date-range limits, item
 * input options and feature switches are exposed as typed values. The typed getters take no
 * arguments and return a string, bool, int or double. GetSystemValByVarId and SetSystemValByVarId
 * give raw access by id.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface ISysSettingService
    {
        string GetDateFormat();

        string GetPriceFormat();

        string GetAmountFormat();

        string GetQtyFormat();

        string GetRateFormat();

        string GetIsReportShowImg();

        string GetIsStockQueryBigClassGroup();

        //是否按价格分类授权
        bool UsePriceDataAuthorization();

        // 单据日期允许选择的天数范围
        int SheetQueryDayRange();

        // 报表日期允许选择的天数范围
        int ReportQueryDayRange();

        // 商品编码输入设置
        int ItemNoSetting();

        // 商品名称输入设置
        int ItemNameSetting();

        // 商品副码输入设置
        int ItemSubnoSetting();

        int  ItemSizeSetting();

        // 商品是否有批号
        bool ItemBatch();

        // 先打折后算价
        bool CPAfterDP();

        //相同价格模式下相同商品录入时单据是否允许自动合并，审核时检查存货
        bool IsCheckPeekSheeting();

        //保存单据后提示是否立刻审核
        bool PromptApproveAfterSave();

        //审核之后是否可以打印
        bool PrintableAfterApprove();

        //是否可以在折扣或价格较低的时候保存单据
        bool CannotSaveOnLargeQtyPrice();

        void UpdateSystemValByVarId(string varId, string newVal);

        bool UploadFile();

        double PrintDetailFontSize();

        bool IsItemExactMatch();

        int PopPageSizeSet();

        //演示版
        bool PrintDemoUse();

        bool ShowSysVarId(string sysVarId);

        string TradeVersions();

        /// <summary>
        /// 是否开启存货编码使用
        /// </summary>
        /// <returns></returns>
        bool IsProCodeOpen();

        /// <summary>
        /// 根据系统变量ID查询
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        string GetSystemValByVarId(string varId, string defaultVal = null);
        /// <summary>
        /// A two-argument call binds to the overload above, because C# prefers the candidate that
        /// needs no filled-in default; only passing cache explicitly reaches this one.
        /// </summary>
        string GetSystemValByVarId(string varId, string defaultVal,bool cache = true);

        #region 微信赞相关系统变量
        /// <summary>
        /// Reads a setting for a given branch, unlike GetSystemValByVarId, which takes no branch.
        /// </summary>
        string GetWxSystemValByVarId(string branchNo, string varId, string defaultVal = null);
        #endregion

        /// <summary>
        /// 新增或更新 系统参数表
        /// </summary>
        /// <param name="s"></param>
        void UpdateOrAddSystemValByVarId(t_sys_system s);

        /// <summary>
        /// A two-argument call binds here, not to the bool overload below; only passing isCache
        /// reaches that one and gets a result back.
        /// </summary>
        void SetSystemValByVarId(string varId, string val);

        bool SetSystemValByVarId(string varId, string value, bool isCache = true);

        bool IsDxFunctionOn();

        // wm_manage_by _vip
        bool SupcustAsyncVip();

        bool TaxShow();
    }
}
