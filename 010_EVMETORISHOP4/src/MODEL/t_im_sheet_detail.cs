using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 配送单据（直调出库单 DO 等）明细的一行，即实体 EVMETOR.ESHOP5.Entity.t_im_sheet_detail（表 t_im_sheet_detail）加上价格、税率、件数、
    /// 原始门店与该行的条码数量
    /// </summary>
    public class t_im_sheet_detail : EVMETOR.ESHOP5.Entity.t_im_sheet_detail
    {
        /// <summary>单价（配送价）</summary>
        public decimal? valid_price { get; set; }

        /// <summary>税率</summary>
        public decimal? tax { get; set; }

        /// <summary>零售价</summary>
        public decimal? sale_price { get; set; }

        /// <summary>件数（数量除以采购规格）</summary>
        public decimal? large_qty { get; set; }

        /// <summary>原始要货门店（仓库）编码</summary>
        public string other3 { get; set; }

        /// <summary>该行各条码的数量</summary>
        public List<t_im_sheet_barcode_qty> sheet_barcode_qty_details { get; set; }
    }
}
