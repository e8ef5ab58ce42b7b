-- Wizards and stock queries: the purchase wizard (Pur/PurchaseGuide.aspx, menu 3103),
-- the distribution wizard (Dcm/DcmGuide.aspx, A102), the requisition wizard (Dcm/DYGuide.aspx, A101), the transfer-in query
-- (Adm/DIInformationQuery.aspx, A103), the stock-count batch (Stm/CheckNoApply.aspx, 9102, with its scope picker
-- Stm/DynamicSelect.aspx) and the stock distribution report (Stm/RptBranchStockQuery.aspx, 9103): the columns that
-- PMSheetMasterDAL, SendGuideDAL, IMCheckInitDAL and DIInformationDAL read and write.

-- Branch requisitions (DY) in t_pm_sheet_master: com_flag 1 once the purchase wizard has ordered them from suppliers.
alter table dbo.t_pm_sheet_master add column if not exists com_flag varchar(1) default '0';
-- A requisition line's case count, tax rate and retail price (purchase orders leave them empty).
alter table dbo.t_pm_sheet_detail add column if not exists large_qty numeric(16,4);
alter table dbo.t_pm_sheet_detail add column if not exists tax numeric(18,2);
alter table dbo.t_pm_sheet_detail add column if not exists sale_price numeric(18,2);

-- A direct transfer-out (DO) line: delivery price, tax rate, retail price, case count and the requesting store (other3).
alter table dbo.t_im_sheet_detail add column if not exists valid_price numeric(18,2);
alter table dbo.t_im_sheet_detail add column if not exists tax numeric(18,2);
alter table dbo.t_im_sheet_detail add column if not exists sale_price numeric(18,2);
alter table dbo.t_im_sheet_detail add column if not exists large_qty numeric(16,4);
alter table dbo.t_im_sheet_detail add column if not exists other3 text;

-- A stock-count batch (PD): scope (oper_range 0 whole store, 1 items, 2 classes, 3 brands; check_cls the classes or
-- brands), the warehouse counted, the branch that applied, its state, and the stock snapshot taken when it opens.
alter table dbo.t_im_check_init add column if not exists oper_range text;
alter table dbo.t_im_check_init add column if not exists oper_id varchar(20);
alter table dbo.t_im_check_init add column if not exists oper_date timestamp(3);
alter table dbo.t_im_check_init add column if not exists branch_flag varchar(20);
alter table dbo.t_im_check_init add column if not exists branch_no text;
alter table dbo.t_im_check_init add column if not exists check_cls text;
alter table dbo.t_im_check_init add column if not exists approve_flag varchar(1) default '0';
alter table dbo.t_im_check_init add column if not exists start_time timestamp(3);
alter table dbo.t_im_check_init add column if not exists com_flag varchar(1) default '0';
alter table dbo.t_im_check_init add column if not exists print_num int default 0;
alter table dbo.t_im_check_init add column if not exists memo text;
alter table dbo.t_im_check_bak add column if not exists sheet_no varchar(40);
alter table dbo.t_im_check_bak add column if not exists branch_no varchar(20);
alter table dbo.t_im_check_bak add column if not exists item_no varchar(40);
alter table dbo.t_im_check_bak add column if not exists stock_qty numeric(16,4);
alter table dbo.t_im_check_bak add column if not exists cost_price numeric(16,4);
create index if not exists ix_t_im_check_bak_sheet on dbo.t_im_check_bak (sheet_no);

-- The sheets the wizards' order lists open (their menus are not in the main frame; the sheet pages are not in the
-- code): purchase order, branch requisition, direct transfer-out. 90_seed.sql grants them to role 0001 with the others.
insert into dbo.t_sys_menu (menu_id, menu_name, menu_type, menu_code, net_flag) values
    ('2201', '采购订单', 'EDIT', '~/ProCode/Pur/POSheet.aspx', '0'),
    ('A201', '分店要货单', 'EDIT', '~/ProCode/Dcm/DYSheet.aspx', '0'),
    ('A203', '直调出库单', 'EDIT', '~/ProCode/Dcm/DOSheet.aspx', '0')
on conflict (menu_id) do nothing;
