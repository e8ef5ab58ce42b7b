/*
 * Reads and saves one branch's POS print settings through a single PosPrintSetDAL. Both methods
 * pass their arguments straight through and return the DAL's result unchanged.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL.Dcm
{
    /// <summary>
    /// 门店 POS 打印设置（t_sys_posprint_info）
    /// </summary>
    public class PosPrintSetBll
    {
        /// <summary>
        /// Created once per instance and shared by both methods.
        /// </summary>
        private readonly PosPrintSetDAL _dal = new PosPrintSetDAL();

        /// <summary>
        /// 门店的打印设置：print_type、com_no、remote_printer、cutpaper_order，未设置时无行
        /// </summary>
        public DataTable GetPrintSetInfo(string branchNo)
        {
            return _dal.GetPrintSetInfo(branchNo);
        }

        /// <summary>
        /// 保存门店的打印方式（1 Windows 打印机，2 端口打印）、打印端口、远程打印机和切纸指令
        /// </summary>
        public bool SavePrintSetInfo(string branchNo, string printType, string comPort, string remotePrinter, string cutpaperOrder)
        {
            return _dal.SavePrintSetInfo(branchNo, printType, comPort, remotePrinter, cutpaperOrder);
        }
    }
}
