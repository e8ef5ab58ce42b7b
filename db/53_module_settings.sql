-- Module settings tabs: the tables and rows that the settings pages of part 007 read and write beside
-- the system values in t_sys_system.

-- The member settings page (VipSetting) names the member properties V1..V9, V0 and the special dates d1..d3 through
-- BDBaseCodeBll.UpdateCodeType, which updates these code types; RMVipInfoDAL.GetProName reads them back.
insert into dbo.t_bd_base_code_type (type_no, type_name, use_flag) values
    ('V1', '', '0'), ('V2', '', '0'), ('V3', '', '0'), ('V4', '', '0'), ('V5', '', '0'),
    ('V6', '', '0'), ('V7', '', '0'), ('V8', '', '0'), ('V9', '', '0'), ('V0', '', '0'),
    ('D1', '', '0'), ('D2', '', '0'), ('D3', '', '0')
on conflict (type_no) do nothing;

-- The new-item defaults tab (ProCode_Bas_NewItemDefault, BDItemSetupBll): one row, item_no 'default', holds the values
-- that a new item starts with; the item entry pages read it.
create table if not exists dbo.t_bd_item_setup (
    item_no varchar(100) not null primary key,
    item_subno varchar(100),
    item_name text,
    item_subname text,
    item_clsno varchar(100),
    item_brand varchar(100),
    item_brandname text,
    combine_sta varchar(100),
    season_no varchar(100),
    year_no varchar(100),
    item_rem text,
    code_order varchar(100),
    unit_no varchar(100),
    item_size varchar(100),
    main_supcust varchar(100),
    purchase_tax numeric(16,4),
    sale_tax numeric(16,4),
    price numeric(16,4),
    sale_price numeric(16,4),
    base_price numeric(16,4),
    vip_price numeric(16,4),
    po_cycle integer,
    sale_min_price numeric(16,4),
    trans_price numeric(16,4),
    item_stock varchar(100),
    branch_price varchar(100),
    change_price varchar(100),
    vip_acc_flag varchar(100),
    promote_flag varchar(100),
    en_dis varchar(100),
    status varchar(100),
    en_gift varchar(100),
    safe_standard text,
    exec_standard text,
    item_level varchar(100),
    model varchar(100),
    dpfm_type varchar(100),
    return_rate numeric(16,4)
);
