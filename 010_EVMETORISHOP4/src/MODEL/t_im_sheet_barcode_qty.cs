namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 单据明细的条码（颜色、尺码）数量，即实体 EVMETOR.ESHOP5.Entity.t_im_sheet_barcode_qty（表 t_im_sheet_barcode_qty）
    /// </summary>
    public class t_im_sheet_barcode_qty : EVMETOR.ESHOP5.Entity.t_im_sheet_barcode_qty
    {
    }
}
