/*
 * Writes one item-change record into t_bd_item_update_flow from a model, sends each field as a
 * named parameter, and returns the affected-row count from DbHelperSQL.ExecuteSql.
 */
using System;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品更新记录（t_bd_item_update_flow）
    /// </summary>
    public class BDItemUpdateFlowDal
    {
        /// <summary>
        /// 加入一条更新记录，返回加入的行数
        /// </summary>
        public int Insert(t_bd_item_update_flow model)
        {
            // Each property is cast to object before ?? because the property type and DBNull have
            // no common type otherwise. A null field is therefore stored as SQL NULL, not left out
            // or rejected.
            return DbHelperSQL.ExecuteSql("insert into t_bd_item_update_flow (old_itemno, new_itemno, item_name, oper_date, oper_id, flag, type, memo) " +
                "values (@old_itemno, @new_itemno, @item_name, @oper_date, @oper_id, @flag, @type, @memo)",
                new SqlParameter("@old_itemno", (object)model.old_itemno ?? DBNull.Value),
                new SqlParameter("@new_itemno", (object)model.new_itemno ?? DBNull.Value),
                new SqlParameter("@item_name", (object)model.item_name ?? DBNull.Value),
                new SqlParameter("@oper_date", (object)model.oper_date ?? DBNull.Value),
                new SqlParameter("@oper_id", (object)model.oper_id ?? DBNull.Value),
                new SqlParameter("@flag", (object)model.flag ?? DBNull.Value),
                new SqlParameter("@type", (object)model.type ?? DBNull.Value),
                new SqlParameter("@memo", (object)model.memo ?? DBNull.Value));
        }
    }
}
