namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 配送类单据（t_im_sheet_master：直调出库单 DO 等）；配送向导的单据经 SendGuideBll 生成与查询
    /// </summary>
    public class IMSheetMasterBll
    {
    }
}
