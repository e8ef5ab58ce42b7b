using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品条码（t_bd_item_barcode）：每个条码是商品的一个颜色、尺码
    /// </summary>
    public class BDItemBarcodeDAL
    {
        /// <summary>
        /// 商品某颜色、尺码的条码，没有为 null
        /// </summary>
        public object GetBarcode(string itemNo, string colorId, string sizeId)
        {
            return DbHelperSQL.GetSingle("select min(item_barcode) from t_bd_item_barcode where item_no = @item_no and color_id = @color_id and size_id = @size_id",
                new SqlParameter("@item_no", itemNo ?? ""), new SqlParameter("@color_id", colorId ?? ""), new SqlParameter("@size_id", sizeId ?? ""));
        }
    }
}
