/*
 * Validates price-flow sheets, a master with detail rows, before save and approval, and reads
 * branch prices for a set of items. New and update saves pass straight to the base validator.
 * Approval first checks the sheet total against the master's own audit limit. GetPXPriceList
 * builds one parameter per item number, so item values are never spliced into the SQL as text.
 */
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Cryptography;
namespace EVMETOR.ESHOP5.Domain.Bas.Implement
{
    public class PXValidator : BaseSheetValidator<t_pc_price_flow_master, t_pc_price_flow_detail>, IPXValidator
    {
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// Accepts every input: it sets no error and returns true.
        /// </summary>
        public bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            return true;
        }
        public override bool ValidateBeforeNewSave(t_pc_price_flow_master master,
            IList<t_pc_price_flow_detail> details, ref string err, FocusHelper focus)
        {


            return base.ValidateBeforeNewSave(master, details, ref err, focus);
        }

        public override bool ValidateBeforeUpdateSave(t_pc_price_flow_master master,
            IList<t_pc_price_flow_detail> details,
            IList<t_pc_price_flow_detail> addedDetails,
            IList<t_pc_price_flow_detail> updatedDetails,
            IList<t_pc_price_flow_detail> deletedDetails, ref string err, FocusHelper focus)
        {



            return base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus);
        }

        public override bool ValidateBeforeApprove(t_pc_price_flow_master master, IList<t_pc_price_flow_detail> details, ref string err, FocusHelper focuse)
        {

            // A limit of zero or less means no cap. Example: total_v 5000 with a limit of 3000
            // stops approval; with a limit of 0 it goes on to the base check.
            if (master.audit_money_limit > 0 && master.total_v > master.audit_money_limit)
            {
                err = string.Format("单据审核金额{0}已超出单据{1}允许审核的最大限额{2}",
                    master.total_v, master.oper_id, master.audit_money_limit);
                return false;
            }

            return base.ValidateBeforeApprove(master, details, ref err, focuse);
        }

        // 获取价格DTO列表
        public List<PXPriceDTO> GetPXPriceList(List<string> itemNos, string branchNo)
        {
            List<PXPriceDTO> priceDTO = new List<PXPriceDTO>();
            List<SqlParameter> paramList = new List<SqlParameter> { 
                new SqlParameter("@branch_no",branchNo)
            };
            List<string> itemNoParams = new List<string>();
            // Example: items ["A","B"] add @item_no0 and @item_no1, giving the list
            // "@item_no0,@item_no1". A null entry is sent as DBNull, which IN never matches.
            for (int i = 0; i < itemNos.Count; i++)
            {
                string paramName = "@item_no" + i;
                itemNoParams.Add(paramName);
                paramList.Add(new SqlParameter(paramName, (object)itemNos[i] ?? DBNull.Value));
            }
            // Callers pass at least one item, because an empty list leaves "in ()", which SQL
            // Server rejects. SQL Server's 2100-parameter cap leaves room for 2099 items beside
            // @branch_no.
            string itemNoStr = string.Join(",", itemNoParams);

            var sql=@"select branch_no,item_no,price,base_price,sale_price,vip_price,scheme_price,vip_price2,vip_price3,vip_price4,vip_price5,base_price1,base_price2,base_price3,base_price4,base_price5,base_price6,base_price7,base_price8,cost_price
                        from t_pc_branch_price where branch_no = @branch_no and item_no in (" + itemNoStr.ToString() + ")";
            SqlParameter[] param = paramList.ToArray();          
            try
            {
                // Result columns are mapped onto PXPriceDTO properties by name.
                priceDTO = _rep.Database.SqlQuery<PXPriceDTO>(sql,param).ToList();           
            }
            catch (Exception e)
            {
                throw e;
            }
            return priceDTO;
        }
    }
}
