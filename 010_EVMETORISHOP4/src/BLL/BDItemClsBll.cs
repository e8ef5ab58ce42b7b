using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品类别
    /// </summary>
    public class BDItemClsBll
    {
        private readonly BDItemClsDAL _dal = new BDItemClsDAL();

        /// <summary>
        /// 编码或名称含 query 的类别：item_clsno、item_clsname
        /// </summary>
        public DataTable SelectTable(string query)
        {
            return _dal.SelectTable(query);
        }

        /// <summary>
        /// 类别 clsNo 及其下级（空为全部）中编码或名称含 query 的类别：item_clsno、item_clsname、cls_parent、isChecked（0）
        /// </summary>
        public DataTable SelectCls(string clsNo, string query)
        {
            return _dal.SelectCls(clsNo, query);
        }

        /// <summary>
        /// 上级类别下的类别（类别树的一层）：Item_clsno、Item_clsname、SubClsCount（下级类别数）
        /// </summary>
        /// <param name="parentNo">上级类别，空为顶级</param>
        /// <param name="clsDataGrant">操作员允许的类别，逗号分隔；"ALL" 或空为不限</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectByParentNo(string parentNo, string clsDataGrant, string srchKey)
        {
            return _dal.SelectByParentNo(parentNo, clsDataGrant, srchKey);
        }

        /// <summary>
        /// 季节（t_bd_season_code）：列 id、name；addAll 为 true 时第一行是 id 为空、名称为 allText 的“全部”行
        /// </summary>
        public DataTable GetSeasonData(bool addAll, string allText)
        {
            return _dal.GetSeasonData(addAll, allText);
        }

        /// <summary>
        /// 类别是否存在：编码为 clsNo 且使用标志 item_flag 为 itemFlag（空按 "0"）
        /// </summary>
        public bool Exists(string clsNo, string itemFlag)
        {
            return _dal.Exists(clsNo, itemFlag);
        }

        /// <summary>
        /// 按编码取类别：item_clsno、item_clsname
        /// </summary>
        public DataTable GetClsInfo(string clsNo)
        {
            return _dal.GetCls(clsNo);
        }

        /// <summary>
        /// 类别名称，类别不存在为空串
        /// </summary>
        public string GetClsName(string clsNo)
        {
            DataTable dt = _dal.GetCls(clsNo);
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["item_clsname"].ToString().Trim();
        }

        /// <summary>
        /// 价格特性列表（price_feature_id、price_feature_name，及同值的 id、name 两列）
        /// </summary>
        public DataTable GetPriceFeatureData()
        {
            DataTable dt = new BDItemInfoDAL().SelectFeatureCode("t_bd_price_feature_code", "");
            dt.Columns.Add("id", typeof(string));
            dt.Columns.Add("name", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["id"] = row["price_feature_id"];
                row["name"] = row["price_feature_name"];
            }
            return dt;
        }

        /// <summary>
        /// 年龄段列表（age_id、age_name）
        /// </summary>
        public DataTable GetAgeGroup()
        {
            return new BDItemInfoDAL().SelectFeatureCode("t_bd_age_group", "");
        }

        /// <summary>
        /// 操作员的类别权限（列 data_no）
        /// </summary>
        public DataTable GetDataGrant(string operId)
        {
            return new SYSOperatorDAL().GetDataGrant(operId, "0");
        }

        /// <summary>
        /// 一级类别（数据权限的选择）：nos 编码、names 名称、item_flag 为 "0"（类别）、parent 上级
        /// </summary>
        public DataTable SelectOneItemCls()
        {
            return _dal.SelectTopCls();
        }

        /// <summary>
        /// 盘点可选的类别（各级）：item_clsno、item_clsname，按编码；限于允许的类别 clsDataGrant（逗号分隔，"ALL" 或空为不限；
        /// 允许类别的上级与下级类别都可选），编码或名称含 query（空为不限）
        /// </summary>
        public DataTable SelectByParentNoPD(string clsDataGrant, string query)
        {
            return _dal.SelectClsForCheck(clsDataGrant, query);
        }
    }
}
