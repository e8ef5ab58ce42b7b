/*
 * Reads, looks up and rewrites the lining components of an item through BDLiningComponentDAL.
 * Reading pads an empty result with one blank row, so a grid has a row to type into. Saving first
 * deletes every stored lining of the item, then inserts the edited table's rows one at a time.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品的里料成分
    /// </summary>
    public class BDLiningComponentBll
    {
        private readonly BDLiningComponentDAL _dal = new BDLiningComponentDAL();

        /// <summary>
        /// 商品的里料成分（item_no、lining_id、lining_name、content_percent）；没有时为一个空行，供在列表中录入
        /// </summary>
        public DataTable SelectLiningList(string itemNo)
        {
            DataTable dt = _dal.SelectLiningList(itemNo);
            // The padded blank row has an empty lining_id, which is one reason Save skips such
            // rows.
            if (dt.Rows.Count == 0)
            {
                dt.Rows.Add(dt.NewRow());
            }
            return dt;
        }

        /// <summary>
        /// 里料代码是否存在
        /// </summary>
        public bool Exists(string id)
        {
            return _dal.Exists(id);
        }

        /// <summary>
        /// 里料名称，不存在时为空串
        /// </summary>
        public string GetLining_name(string id)
        {
            object name = _dal.GetLiningName(id);
            // A missing lining comes back as null and becomes an empty string; a found name is
            // trimmed.
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 以 dt 中的行（lining_id、content_percent；编码为空或重复的不算）替换商品的里料成分
        /// </summary>
        public void Save(string itemNo, DataTable dt, string operId)
        {
            // Deleting first makes the table the whole new list: a row removed from the grid is
            // simply not inserted again.
            _dal.Delete(itemNo);
            List<string> saved = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                string id = row["lining_id"].ToString().Trim();
                // Ids are trimmed before the duplicate check, so "A1" and " A1 " count as one and
                // only the first row's content_percent is saved.
                if (id == "" || saved.Contains(id))
                {
                    continue;
                }
                _dal.Insert(itemNo, id, row["content_percent"], operId);
                saved.Add(id);
            }
        }
    }
}
