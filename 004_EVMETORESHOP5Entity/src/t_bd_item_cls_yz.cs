/*
 * Holds an item class with its number, name, parent number and an is_parent value, all kept as
 * strings.
 */
namespace EVMETOR.ESHOP5.Entity
{
    public class t_bd_item_cls_yz : BaseEntity
    {
        public string item_clsno { get; set; }

        public string item_clsname { get; set; }

        public string cls_parent { get; set; }

        public string is_parent { get; set; }
    }
}
