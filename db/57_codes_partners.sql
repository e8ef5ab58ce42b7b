-- Codes and partners: brands, licence types, accounting codes, suppliers and
-- wholesale customers. The columns their ISHOP4 members write beyond the EF model, and the codes their forms offer.

-- Accounting codes (AccountingCode, BDPaymentInfoDAL): whether a POS payment method opens the cash drawer (1 yes).
alter table dbo.t_bd_payment_info add column if not exists open_drawer_flag text;

-- Sale ways of suppliers (base code type SW): the supplier tree, the supplier form's list and BDSupcustItemDAL.SaleWayText.
insert into dbo.t_bd_base_code (type_no, code_id, code_name) values
    ('SW', 'A', '购销'), ('SW', 'B', '代销'), ('SW', 'C', '联营'), ('SW', 'D', '租赁'), ('SW', 'F', '扣率代销')
on conflict (type_no, code_id) do nothing;

-- The default area of suppliers and customers: the supplier form shows a supplier without an area in area QY, and a
-- new supplier or customer needs an area.
insert into dbo.t_bd_supcust_cls (supcust_clsno, supcust_flag, supcust_clsname) values
    ('QY', 'S', '默认区域'), ('QY', 'C', '默认区域')
on conflict (supcust_clsno, supcust_flag) do nothing;
