-- New-item applications: BasItemImputApp enters an application, BasItemListApp lists, approves,
-- rejects and deletes them (BDAppitemInfoBll / BDAppitemInfoDAL, BDItemInfoBll.GetItmeInfoAppList).

-- The application: the item form's fields (as t_bd_item_info names them; sup_ly_rate is the joint-venture or
-- consignment rate, item_info's sup_rate), the applying branch and the approval state (0 not approved, 1 approved:
-- the item is then in t_bd_item_info). Its sub codes are in t_bd_item_barcode_request.
alter table dbo.t_bd_appitem_info add column if not exists item_subno text;
alter table dbo.t_bd_appitem_info add column if not exists item_name text;
alter table dbo.t_bd_appitem_info add column if not exists item_subname text;
alter table dbo.t_bd_appitem_info add column if not exists item_rem text;
alter table dbo.t_bd_appitem_info add column if not exists item_clsno text;
alter table dbo.t_bd_appitem_info add column if not exists item_brand text;
alter table dbo.t_bd_appitem_info add column if not exists item_sup_flag text;
alter table dbo.t_bd_appitem_info add column if not exists sup_ly_rate numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists main_supcust text;
alter table dbo.t_bd_appitem_info add column if not exists unit_no text;
alter table dbo.t_bd_appitem_info add column if not exists combine_sta text;
alter table dbo.t_bd_appitem_info add column if not exists po_cycle int;
alter table dbo.t_bd_appitem_info add column if not exists vip_acc_num numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists measure_flag text;
alter table dbo.t_bd_appitem_info add column if not exists sale_flag text;
alter table dbo.t_bd_appitem_info add column if not exists item_supcust text;
alter table dbo.t_bd_appitem_info add column if not exists memo text;
alter table dbo.t_bd_appitem_info add column if not exists valid_days numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists item_size text;
alter table dbo.t_bd_appitem_info add column if not exists product_area text;
alter table dbo.t_bd_appitem_info add column if not exists purchase_spec numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists build_date timestamp(3);
alter table dbo.t_bd_appitem_info add column if not exists newprod_tiem timestamp(3);
alter table dbo.t_bd_appitem_info add column if not exists oper_id text;
alter table dbo.t_bd_appitem_info add column if not exists modify_date timestamp(3);
alter table dbo.t_bd_appitem_info add column if not exists modify_oper_id text;
alter table dbo.t_bd_appitem_info add column if not exists code_order text;
alter table dbo.t_bd_appitem_info add column if not exists year_no text;
alter table dbo.t_bd_appitem_info add column if not exists season_no text;
alter table dbo.t_bd_appitem_info add column if not exists fabric_no text;
alter table dbo.t_bd_appitem_info add column if not exists lining_no text;
alter table dbo.t_bd_appitem_info add column if not exists item_level text;
alter table dbo.t_bd_appitem_info add column if not exists model text;
alter table dbo.t_bd_appitem_info add column if not exists safe_standard text;
alter table dbo.t_bd_appitem_info add column if not exists exec_standard text;
alter table dbo.t_bd_appitem_info add column if not exists price_property text;
alter table dbo.t_bd_appitem_info add column if not exists age_id text;
alter table dbo.t_bd_appitem_info add column if not exists size_group_id text;
alter table dbo.t_bd_appitem_info add column if not exists color_group_id text;
alter table dbo.t_bd_appitem_info add column if not exists purchase_tax numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists sale_tax numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists sale_price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price1 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price2 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price3 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price4 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price5 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price6 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price7 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists base_price8 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists vip_price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists vip_price2 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists vip_price3 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists vip_price4 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists vip_price5 numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists scheme_price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists sale_min_price numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists branch_price text;
alter table dbo.t_bd_appitem_info add column if not exists change_price text;
alter table dbo.t_bd_appitem_info add column if not exists en_gift text;
alter table dbo.t_bd_appitem_info add column if not exists item_stock text;
alter table dbo.t_bd_appitem_info add column if not exists status text;
alter table dbo.t_bd_appitem_info add column if not exists en_dis text;
alter table dbo.t_bd_appitem_info add column if not exists vip_acc_flag text;
alter table dbo.t_bd_appitem_info add column if not exists promote_flag text;
alter table dbo.t_bd_appitem_info add column if not exists dpfm_type text;
alter table dbo.t_bd_appitem_info add column if not exists return_rate numeric(18,2);
alter table dbo.t_bd_appitem_info add column if not exists pro_code1 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code2 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code3 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code4 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code5 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code6 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code7 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code8 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code9 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code10 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code11 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code12 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code13 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code14 text;
alter table dbo.t_bd_appitem_info add column if not exists pro_code15 text;
alter table dbo.t_bd_appitem_info add column if not exists app_branch_no text;
alter table dbo.t_bd_appitem_info add column if not exists approve_flag varchar(1) default '0';

-- Buttons of the application list that RightModule switches off for an operator without the grant:
-- 2 edit, 3 delete (reject), 4 query, 5 export (print), 6 approve.
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('1208', '2', 'btnModify'),
    ('1208', '3', 'btnDelete'),
    ('1208', '4', 'btnQuery'),
    ('1208', '5', 'btnPrint'),
    ('1208', '6', 'btnApprove')
on conflict (menu_id, grant_id) do nothing;
