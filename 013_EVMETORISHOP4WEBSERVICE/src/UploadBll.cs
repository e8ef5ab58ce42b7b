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
            if (data == null || data.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in data.Rows)
                cmds.Add(_dal.LotteryLossCmd(row["id"], Convert.ToDecimal(PosServiceDAL.Col(row, "loss_qty", 1))));
            return _dal.ExecuteTran(cmds);
        }
    }
}
