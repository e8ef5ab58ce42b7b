/*
 * Answers item and price questions for the logged-in branch and records item swaps on reservation
 * plans, all through one repository created with the service. IsExisits and GetItemInfoById apply
 * the same filter, sale_flag "0" plus the item number, so the first is true exactly when the
 * second returns a row. IsExisitsChangPrice compares a caller's price with the branch price row.
 * AddItemChangeRecord inserts a swap row by raw SQL, taking the old values from the stored plan.
 */
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using static EVMETOR.ESHOP5.PublicComponent.GlobalContext;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Bas.Implement
{
    public class ItemInfoService : IItemInfoService
    {
        private EvmetorRepository _rep = new EvmetorRepository();

        public bool IsExisits(string item_no)
        {
            // SingleOrDefault throws if two rows share the item number with sale_flag "0"; no
            // matching row gives false.
            return _rep.t_bd_item_info.SingleOrDefault(u => u.sale_flag == "0" && u.item_no == item_no) == null ? false : true;
        }

        public bool IsExisitsChangPrice(string item_no, decimal unit_price,out decimal sale_price)
        {
            // Trimmed so that padding on the global login branch number does not stop the match.
            string loginBranchNo = Gvar.LoginBranchNo.Trim();
            var branch_price = _rep.t_pc_branch_price.SingleOrDefault(u => u.item_no == item_no && u.branch_no == loginBranchNo);
            // Example: unit_price 10 and a branch row priced 12 give sale_price 12 and true; a
            // missing row or an equal price hands back unit_price and false.
            if (branch_price != null && branch_price.sale_price != unit_price)
            {
                sale_price = Convert.ToDecimal(branch_price.sale_price);
                return true;
            }
            sale_price = unit_price;
            return false;
        }

       

        /// <summary>
        /// Writes a swap record only for a started plan whose current item differs from item_no.
        /// Both "nothing changed" and "record written" return true, so callers tell them apart only
        /// by message.
        /// </summary>
        public bool AddItemChangeRecord(int plan_id, string card_id, string item_no, decimal unit_price, string oper_id, PlanState plan_state, string sale_id,out string message)
        {
            if (plan_state != PlanState.Start)
            {
                message = string.Format("该订奶单[{0}]状态为[{1}]，禁止更换商品！",plan_id, plan_state == PlanState.Pause ? "暂停" : "停止");
                return false;
            }
            // The lookup also matches on plan_state, so a plan whose stored state is not Start is
            // not found and falls through to the no-change branch.
            var plan = _rep.t_rm_vip_reserve_milk_plan.SingleOrDefault(u => u.id == plan_id && u.plan_state == plan_state);
            if (plan != null && plan.item_no != item_no)
            {
                // The old item, the old price and the branch come from the stored plan, not from
                // the arguments.
                string sql = @"INSERT t_rm_milk_record (plan_id,card_id,item_no_new,item_no_old,unit_price_new,unit_price_old,oper_id,sale_id,branch_no,oper_date) VALUES
(@plan_id,@card_id,@item_no_new,@item_no_old,@unit_price_new,@unit_price_old,@oper_id,@sale_id,@branch_no,@oper_date)
 ";
                int RowAffects = _rep.Database.ExecuteSqlCommand(sql,
                        new SqlParameter("@plan_id", plan_id),
                        new SqlParameter("@card_id", card_id),
                        new SqlParameter("@item_no_new", item_no),
                        new SqlParameter("@item_no_old", plan.item_no),
                        new SqlParameter("@unit_price_new", unit_price),
                        new SqlParameter("@unit_price_old", plan.unit_price),
                        new SqlParameter("@oper_id", oper_id),
                        new SqlParameter("@sale_id", sale_id),
                        new SqlParameter("@branch_no", plan.branch_no),
                         new SqlParameter("@oper_date", DateTime.Now)
                    );
                message = "做换奶记录成功";
                return true;
            }
            else
            {
                message = "商品没有换，不用做换奶记录";
                return true;
            }
        }

        public t_bd_item_info GetItemInfoById(string item_no)
        {
            return _rep.t_bd_item_info.SingleOrDefault(u => u.sale_flag == "0" && u.item_no == item_no);
        }
    }
}
