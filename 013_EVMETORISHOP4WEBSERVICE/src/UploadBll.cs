using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// POS 上传（UploadService.asmx、PosService.asmx）的业务逻辑
    /// </summary>
    public class UploadBll
    {
        private readonly PosServiceDAL _dal = new PosServiceDAL();

        /// <summary>
        /// 奖品损耗：data 每行 id（奖项）、loss_qty（本次送出数量），扣减奖品数量；有一项不足则都不扣
        /// </summary>
        public bool UpdateLotteryLoss(DataTable data)
        {
            // A null or empty table returns false before any command is built, so nothing reaches
            // the database.
            if (data == null || data.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in data.Rows)
                cmds.Add(_dal.LotteryLossCmd(row["id"], Convert.ToDecimal(PosServiceDAL.Col(row, "loss_qty", 1))));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 一个流水表的写入语句：表名（TableName）为 t_rm_saleflow 或 t_rm_payflow；流水号已在该表的单据（已上传过）跳过
        /// </summary>
        private List<SqlCommandInfo> FlowCmds(DataTable data)
        {
            string table = (data.TableName ?? "").Trim().ToLower();
            // The name is trimmed and lower-cased, so "T_RM_SALEFLOW " is accepted. A null name
            // becomes "" and is rejected. Any other table throws before a command exists, which in
            // UploadSaleData abandons the whole DataSet.
            if (table != "t_rm_saleflow" && table != "t_rm_payflow")
                throw new Exception("不能上传的表：" + data.TableName);
            // Each distinct flow_no is checked against the database once and the answer is cached.
            // For example, five rows of flow A cost one FlowExists query. Rows repeating a flow
            // number within the same upload are all inserted if that flow was not stored yet.
            Dictionary<string, bool> uploaded = new Dictionary<string, bool>();
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in data.Rows)
            {
                string flowNo = Convert.ToString(PosServiceDAL.Col(row, "flow_no", "")).Trim();
                if (!uploaded.ContainsKey(flowNo))
                    uploaded[flowNo] = _dal.FlowExists(table, flowNo);
                if (!uploaded[flowNo])
                    cmds.Add(table == "t_rm_saleflow" ? _dal.InsertSaleFlowCmd(row) : _dal.InsertPayFlowCmd(row));
            }
            return cmds;
        }

        /// <summary>
        /// 上传一个销售或付款流水表（见 FlowCmds），一个事务
        /// </summary>
        public bool UploadSaleData2(DataTable data)
        {
            return _dal.ExecuteTran(FlowCmds(data));
        }

        /// <summary>
        /// 上传销售数据：DataSet 中的销售流水（t_rm_saleflow）与付款流水（t_rm_payflow）表一起写入，一个事务
        /// </summary>
        public bool UploadSaleData(DataSet dataset)
        {
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataTable data in dataset.Tables)
                cmds.AddRange(FlowCmds(data));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 上传 POS 操作日志：每行写一条操作日志（t_sys_operator_log，模块缺省为 POS），一个事务
        /// </summary>
        public bool UploadOperatorLog(DataTable data)
        {
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in data.Rows)
                cmds.Add(_dal.InsertOperatorLogCmd(row));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 上传 POS 结算：每行一条收银员结算（t_rm_pos_account）
        /// </summary>
        public bool UploadPosAccount(DataTable data)
        {
            bool ok = true;
            // Each row is written on its own, with no transaction. Because &= keeps evaluating,
            // later rows are still tried after a failure and earlier rows stay written. An empty
            // table returns true.
            foreach (DataRow row in data.Rows)
                ok &= _dal.InsertPosAccount(Convert.ToString(PosServiceDAL.Col(row, "branch_no", "")), Convert.ToString(PosServiceDAL.Col(row, "pos_id", "")),
                    Convert.ToString(PosServiceDAL.Col(row, "oper_id", "")), PosServiceDAL.Col(row, "start_date"), PosServiceDAL.Col(row, "end_date", DateTime.Now),
                    PosServiceDAL.Col(row, "sale_amt"), PosServiceDAL.Col(row, "cash_amt"), PosServiceDAL.Col(row, "real_amt"), PosServiceDAL.Col(row, "bill_count"),
                    Convert.ToString(PosServiceDAL.Col(row, "memo", "")));
            return ok;
        }

        /// <summary>
        /// 系统参数，不存在时为空串
        /// </summary>
        public string GetSystemValue(string sysVarId)
        {
            return _dal.GetSystemValue(sysVarId, "");
        }
    }
}
