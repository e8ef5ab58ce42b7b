-- Tables of the EF6 model (EvmetorRepository): one per entity of part 004, columns as the entities map them.
-- Identity columns draw from one sequence; time_stamp (rowversion) changes on every insert and update.
create sequence if not exists dbo.identity_seq;
create or replace function dbo.next_rowversion() returns bytea language sql as $$ select int8send((extract(epoch from clock_timestamp()) * 1000000)::bigint) $$;
create or replace function dbo.touch_rowversion() returns trigger language plpgsql as $$ begin new.time_stamp := dbo.next_rowversion(); return new; end $$;

create table dbo."mess_t_sys_system" (
    "sys_var_id" varchar(128) not null,
    "sys_var_name" text,
    "sys_var_value" text,
    primary key ("sys_var_id")
);
create table dbo."t_api_func" (
    "func_id" varchar(128) not null,
    "func_name" text,
    "func_procedure" text,
    primary key ("func_id")
);
create table dbo."t_au_project_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_au_project_master" (
    "sheet_id" varchar(128) not null,
    "is_audited" text,
    primary key ("sheet_id")
);
create table dbo."t_au_project_operlist" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_au_sheet_auditflow" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_au_sheet_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_bd_age_group" (
    "age_id" varchar(128) not null,
    "age_name" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("age_id")
);
create table dbo."t_bd_appitem_info" (
    "item_no" varchar(128) not null,
    primary key ("item_no")
);
create table dbo."t_bd_base_code" (
    "type_no" varchar(128) not null,
    "code_id" varchar(128) not null,
    primary key ("type_no", "code_id")
);
create table dbo."t_bd_branch_area" (
    "branch_clsno" varchar(128) not null,
    "branch_clsname" text,
    primary key ("branch_clsno")
);
create table dbo."t_bd_branch_info" (
    "branch_no" varchar(128) not null,
    "branch_name" text,
    "branch_clsno" text,
    "branch_header" text,
    "branch_up" text,
    "trade_type" text,
    "ubranch_type" text,
    "IsClose" text,
    "pi_limited" numeric(18,2),
    "other2" text,
    primary key ("branch_no")
);
create table dbo."t_bd_branch_info_his" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_bd_color_code" (
    "color_id" varchar(128) not null,
    "color_name" text,
    "memo" text,
    primary key ("color_id")
);
create table dbo."t_bd_color_group" (
    "color_group_id" varchar(128) not null,
    "color_group_name" text,
    "sort_no" int,
    primary key ("color_group_id")
);
create table dbo."t_bd_color_group_detail" (
    "color_group_id" varchar(128) not null,
    "color_id" varchar(128) not null,
    "sort_no" int,
    primary key ("color_group_id", "color_id")
);
create table dbo."t_bd_delivery_staff_area" (
    "delivery_staff_id" varchar(128) not null,
    "area_id" varchar(128) not null,
    primary key ("delivery_staff_id", "area_id")
);
create table dbo."t_bd_fabric_code" (
    "fabric_id" varchar(128) not null,
    "fabric_name" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("fabric_id")
);
create table dbo."t_bd_item_barcode" (
    "item_no" varchar(128) not null,
    "item_barcode" varchar(128) not null,
    "color_id" text,
    "size_id" text,
    "modify_date" timestamp(3),
    primary key ("item_no", "item_barcode")
);
create table dbo."t_bd_item_barcode_request" (
    "item_no" varchar(128) not null,
    "item_barcode" varchar(128) not null,
    "modify_date" timestamp(3),
    "color_id" text,
    "size_id" text,
    primary key ("item_no", "item_barcode")
);
create table dbo."t_bd_item_brand" (
    "item_brand" varchar(128) not null,
    "item_brandname" text,
    "item_flag" text,
    "brand_parent" text,
    "display_flag" text,
    "return_rate" numeric(18,2),
    "comp_rate" numeric(18,2),
    "trans_flag" text,
    "licence_type" text,
    primary key ("item_brand")
);
create table dbo."t_bd_item_cls" (
    "item_clsno" varchar(128) not null,
    "item_clsname" text,
    "item_flag" text,
    "cls_parent" text,
    "display_flag" text,
    "return_rate" numeric(18,2),
    "comp_rate" numeric(18,2) not null,
    "trans_flag" text,
    primary key ("item_clsno")
);
create table dbo."t_bd_item_combsplit" (
    "comb_item_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "item_qty" numeric(18,2),
    "memo" text,
    "relation_px" text,
    primary key ("comb_item_no", "item_no")
);
create table dbo."t_bd_item_info" (
    "item_no" varchar(128) not null,
    "item_subno" text,
    "item_name" text,
    "item_subname" text,
    "item_clsno" text,
    "item_brand" text,
    "item_brandname" text,
    "unit_no" text,
    "item_size" text,
    "price" numeric(18,2) not null,
    "base_price" numeric(18,2) not null,
    "sale_price" numeric(18,2),
    "vip_price" numeric(18,2),
    "combine_sta" text,
    "measure_flag" text,
    "status" text,
    "sale_flag" text,
    "display_flag" text,
    "po_cycle" smallint,
    "so_cycle" smallint,
    "automin_flag" text,
    "en_gift" text,
    "change_price" text,
    "en_dis" text,
    "branch_price" text,
    "item_com" text,
    "purchase_tax" numeric(18,2),
    "sale_tax" numeric(18,2),
    "purchase_spec" numeric(18,2),
    "shipment_spec" numeric(18,2),
    "item_supcust" text,
    "main_supcust" text,
    "item_sup_flag" text,
    "sup_rate" numeric(18,2),
    "item_stock" text,
    "build_date" timestamp(3),
    "modify_date" timestamp(3),
    "stop_date" timestamp(3),
    "abc" text,
    "item_rem" text,
    "sale_min_price" numeric(18,2),
    "vip_acc_flag" text,
    "vip_acc_num" numeric(18,2),
    "dpfm_type" text,
    "return_rate" numeric(18,2),
    "update_date" text,
    "pro_code1" text,
    "pro_code2" text,
    "pro_code3" text,
    "pro_code4" text,
    "pro_code5" text,
    "pro_code6" text,
    "pro_code7" text,
    "pro_code8" text,
    "pro_code9" text,
    "scheme_price" numeric(18,2),
    "vip_price2" numeric(18,2),
    "vip_price3" numeric(18,2),
    "vip_price4" numeric(18,2),
    "vip_price5" numeric(18,2),
    "valid_days" numeric(18,2),
    "product_area" text,
    "memo" text,
    "item_picture" text,
    "picture_type" text,
    "base_price1" numeric(18,2),
    "base_price2" numeric(18,2),
    "base_price3" numeric(18,2),
    "base_price4" numeric(18,2),
    "base_price5" numeric(18,2),
    "base_price6" numeric(18,2),
    "base_price7" numeric(18,2),
    "base_price8" numeric(18,2),
    "new_oper_id" text,
    "modify_oper_id" text,
    "base_sn_flag" text,
    "com_flag" text,
    "used_days" smallint,
    "try_flag" text,
    "stock_type" text,
    "not_sale_days" smallint,
    "package_ratio" int,
    "item_day_clear" text,
    "fabric_no" text,
    "lining_no" text,
    "newprod_tiem" timestamp(3),
    "season_no" text,
    "year_no" text,
    "price_property" text,
    "code_order" text,
    "safe_standard" text,
    "exec_standard" text,
    "model" text,
    "item_level" text,
    "tags_price" numeric(18,2),
    "size_group_id" text,
    "color_group_id" text,
    primary key ("item_no")
);
create table dbo."t_bd_item_place" (
    "place_no" varchar(128) not null,
    "place_name" text,
    "parent_place" text,
    "status" text,
    "place_desc" text,
    "branch_no" text,
    primary key ("place_no")
);
create table dbo."t_bd_item_self" (
    "branch_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "status" text,
    "oper_id" text,
    "oper_date" timestamp(3),
    primary key ("branch_no", "item_no")
);
create table dbo."t_bd_licence_info" (
    "flow_id" numeric(18,0) not null,
    "sheet_no" text,
    "branch_no" text,
    "item_no" text,
    "item_barcode" text,
    "licence" text,
    primary key ("flow_id")
);
create table dbo."t_bd_licence_type" (
    "type_no" varchar(128) not null,
    "type_name" text,
    "memo" text,
    primary key ("type_no")
);
create table dbo."t_bd_lining_code" (
    "lining_id" varchar(128) not null,
    "lining_name" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("lining_id")
);
create table dbo."t_bd_payment_info" (
    "pay_way" varchar(128) not null,
    "pay_flag" varchar(128) not null,
    "pay_name" text,
    "rate" numeric(18,2),
    "default_amt" numeric(18,2),
    "acc_flag" text,
    "jf_flag" text,
    "pay_memo" text,
    primary key ("pay_way", "pay_flag")
);
create table dbo."t_bd_phone_pitures" (
    "Id" varchar(128) not null,
    "name" text,
    "position" text,
    "sort" int not null,
    "pitures_path" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    primary key ("Id")
);
create table dbo."t_bd_price_feature_code" (
    "price_feature_id" varchar(128) not null,
    "price_feature_name" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("price_feature_id")
);
create table dbo."t_bd_season_code" (
    "season_id" varchar(128) not null,
    "season_name" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("season_id")
);
create table dbo."t_bd_selfpurchase_detail" (
    "sp_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "sup_rate" numeric(18,2),
    primary key ("sp_no", "item_no")
);
create table dbo."t_bd_selfpurchase_master" (
    "sp_no" varchar(128) not null,
    "sp_memo" text,
    "supcust_no" text,
    "approve_flag" text,
    "branch_no" text,
    "oper_id" text,
    "oper_date" timestamp(3),
    "confirm_id" text,
    "confirm_date" timestamp(3),
    primary key ("sp_no")
);
create table dbo."t_bd_size_code" (
    "size_id" varchar(128) not null,
    "size_name" text,
    "memo" text,
    "sort_no" int,
    primary key ("size_id")
);
create table dbo."t_bd_size_group" (
    "size_group_id" varchar(128) not null,
    "size_group_name" text,
    "sort_no" int,
    primary key ("size_group_id")
);
create table dbo."t_bd_size_group_detail" (
    "size_group_id" varchar(128) not null,
    "size_id" varchar(128) not null,
    "sort_no" int,
    primary key ("size_group_id", "size_id")
);
create table dbo."t_bd_supcust_cls" (
    "supcust_clsno" varchar(128) not null,
    "supcust_flag" varchar(128) not null,
    "supcust_clsname" text,
    "supcust_cls_parent" text,
    "supcust_display_flag" text,
    "supcust_comp_rate" numeric(18,2),
    primary key ("supcust_clsno", "supcust_flag")
);
create table dbo."t_bd_supcust_info" (
    "supcust_no" varchar(128) not null,
    "supcust_flag" varchar(128) not null,
    "sup_name" text,
    "region_no" text,
    "sup_type" text,
    "sup_man" text,
    "sup_addr" text,
    "zip" text,
    "sup_email" text,
    "sup_tel" text,
    "sup_fax" text,
    "sup_acct_back" text,
    "sup_acct_no" text,
    "sup_tax_no" text,
    "display_flag" text,
    "check_out_flag" text,
    "check_out_date" numeric(18,2),
    "check_out_day" numeric(18,2),
    "credit_amt" numeric(18,2),
    "sub_no" text,
    "pay_flag" text,
    "order_flag" text,
    "purchase_day" int,
    "po_cycle" int,
    "acc_level" text,
    "reg_type" text,
    "oper_id" text,
    "purchase_week" text,
    "sale_way" text,
    "shopcard" text,
    "modify_date" timestamp(3),
    "settle_branch" text,
    "com_flag" text,
    "mobile" text,
    "discount" numeric(18,2) not null,
    "trans_flag" text,
    "vip_card_id" text,
    "memo" text,
    "supcust_clsno" text,
    "other1" text,
    "other2" text,
    "other3" text,
    "backup_amt" numeric(18,2),
    "branch_grant" text,
    "item_cls_no" text,
    "item_cls_name" text,
    "sup_acct_name" text,
    primary key ("supcust_no", "supcust_flag")
);
create table dbo."t_bd_supcust_item" (
    "item_no" varchar(128) not null,
    "supcust_no" varchar(128) not null,
    "supcust_flag" varchar(128) not null,
    "appointed_price" numeric(18,2),
    "top_price" numeric(18,2),
    "bottom_price" numeric(18,2),
    "last_price" numeric(18,2),
    "sale_way" text,
    "contract_date" timestamp(3),
    "memo" text,
    "other1" text,
    "other2" text,
    "other3" text,
    "num1" numeric(18,2),
    "num2" numeric(18,2),
    "num3" numeric(18,2),
    "direct_flag" text,
    "default_flag" text,
    primary key ("item_no", "supcust_no", "supcust_flag")
);
create table dbo."t_bd_tv_show_group" (
    "group_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "group_name" text,
    "memo" text,
    "group_picture" text,
    primary key ("group_id")
);
create table dbo."t_bd_tv_show_item" (
    "com_no" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "group_id" numeric(18,2) not null,
    "item_no" text,
    primary key ("com_no")
);
create table dbo."t_bd_vip_tag" (
    "tag_id" varchar(128) not null,
    primary key ("tag_id")
);
create table dbo."t_cl_beautician_info" (
    "beautician_no" varchar(128) not null,
    "beautician_name" text,
    "type_no" text,
    "branch_no" text,
    "status" text,
    "memo" text,
    primary key ("beautician_no")
);
create table dbo."t_cl_beautician_type" (
    "type_no" varchar(128) not null,
    "type_name" text,
    "memo" text,
    primary key ("type_no")
);
create table dbo."t_cl_service_info" (
    "service_no" varchar(128) not null,
    "service_name" text,
    "type_no" text,
    "status" text,
    "memo" text,
    primary key ("service_no")
);
create table dbo."t_cl_service_type" (
    "type_no" varchar(128) not null,
    "type_name" text,
    "memo" text,
    primary key ("type_no")
);
create table dbo."t_cus_info_ff" (
    "f_cus_code" varchar(128) not null,
    "f_cus_name" text,
    "f_gender" text,
    "f_cus_grade_rel" text,
    "f_birthday" timestamp(3),
    "f_phone" text,
    "f_createtime" timestamp(3),
    "f_cus_integral" numeric(18,2),
    "f_update_time" timestamp(3),
    "f_state" text,
    primary key ("f_cus_code")
);
create table dbo."t_da_jxc_daysum" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_da_jxc_month" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_da_jxc_week" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_da_sell_aim" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_deduct_plan_branch" (
    "plan_no" varchar(128) not null,
    "branch_no" varchar(128) not null,
    primary key ("plan_no", "branch_no")
);
create table dbo."t_deduct_plan_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "row_id" int not null,
    "plan_no" text,
    "rule_para" text,
    "item_no" text,
    "item_clsno" text,
    "item_brand" text,
    "num_begin" numeric(18,2) not null,
    "num_end" numeric(18,2) not null,
    "dpfm_type" text,
    "dpfm_num" numeric(16,4) not null,
    primary key ("flow_id")
);
create table dbo."t_deduct_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "plan_memo" text,
    "oper_branch" text,
    "sale_man" text,
    "begin_date" timestamp(3) not null,
    "end_date" timestamp(3) not null,
    "oper_date" timestamp(3) not null,
    "oper_id" text,
    "work_date" timestamp(3),
    "confirm_man" text,
    "range_flag" text,
    "deduct_type" text,
    "stop_id" text,
    "stop_date" timestamp(3),
    "approve_flag" text,
    primary key ("plan_no")
);
create table dbo."t_deduct_plan_saleman" (
    "plan_no" varchar(128) not null,
    "sale_id" varchar(128) not null,
    "memo" text,
    primary key ("plan_no", "sale_id")
);
create table dbo."t_fm_cash_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_fm_cash_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_fm_charge_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_fm_charge_master" (
    "sheet_no" varchar(128) not null,
    "branch_no" text,
    "supcust_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_fm_internal_flow" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "voucher_no" text,
    primary key ("flow_id")
);
create table dbo."t_fm_recpay_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "voucher_no" text,
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_fm_recpay_flow" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "voucher_no" text,
    "check_flag" text,
    primary key ("flow_id")
);
create table dbo."t_fm_recpay_gx_master" (
    "sheet_no" varchar(128) not null,
    "branch_no" text,
    "sup_no" text,
    "pay_way" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_fm_recpay_ly_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "oper_date" timestamp(3),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_fm_recpay_ly_master" (
    "sheet_no" varchar(128) not null,
    "branch_no" text,
    "sup_no" text,
    "start_date" timestamp(3),
    "end_date" timestamp(3),
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_fm_recpay_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_im_barcode_stock" (
    "branch_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "item_barcode" varchar(128) not null,
    "stock_qty" numeric(18,2),
    primary key ("branch_no", "item_no", "item_barcode")
);
create table dbo."t_im_branch_stock" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_im_check_bak" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_im_check_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_no" text,
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_im_check_init" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_im_check_master" (
    "sheet_no" varchar(128) not null,
    "branch_no" text,
    "approve_flag" text,
    "voucher_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_im_check_sum" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_im_checkrecord_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_im_checkrecord_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_im_comb_split_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_no" text,
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_im_comb_split_master" (
    "sheet_no" varchar(128) not null,
    "branch_no" text,
    "item_no" text,
    "item_barcode" text,
    "db_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_im_flow" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "voucher_no" text,
    "item_no" text,
    "price" numeric(18,2),
    "oper_date" timestamp(3),
    primary key ("flow_id")
);
create table dbo."t_im_item_sn" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_im_sheet_barcode_qty" (
    "flow_id" bigint not null default nextval('dbo.identity_seq'),
    "trans_no" text,
    "sheet_no" text,
    "line_no" int not null,
    "item_no" text,
    "item_barcode" text,
    "qty" numeric(16,4),
    "qty2" numeric(18,2),
    "qty3" numeric(18,2),
    primary key ("flow_id")
);
create table dbo."t_im_sheet_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_barcode" text,
    "item_no" text,
    "real_qty" numeric(16,4),
    "sub_amt" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_im_sheet_master" (
    "sheet_no" varchar(128) not null,
    "d_branch_no" text,
    "supcust_no" text,
    "voucher_no" text,
    "order_man" text,
    "db_no" text,
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_im_stock_target" (
    "branch_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    primary key ("branch_no", "item_no")
);
create table dbo."t_kb_sheet_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "old_price" numeric(18,2),
    "new_price" numeric(18,2),
    "price_balance" numeric(18,2),
    "kb_qty" numeric(18,2),
    "kb_amt" numeric(18,2),
    "item_no" text,
    "real_qty" numeric(16,4),
    "sub_amt" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_kb_sheet_master" (
    "sheet_no" varchar(128) not null,
    "voucher_no" text,
    "supcust_no" text,
    "audit_status" text,
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_ms_comm_used" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_ms_mess_flow" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_order_bill_weixin" (
    "sheet_no" varchar(128) not null,
    "IsDownload" text,
    "ver" text,
    primary key ("sheet_no")
);
create table dbo."t_pc_branch_price" (
    "branch_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "supcust_no" text,
    "sale_flag" text,
    "price" numeric(18,2),
    "base_price" numeric(18,2),
    "sale_price" numeric(18,2),
    "vip_price" numeric(18,2),
    "scheme_price" numeric(18,2),
    "vip_price2" numeric(18,2),
    "vip_price3" numeric(18,2),
    "vip_price4" numeric(18,2),
    "vip_price5" numeric(18,2),
    "base_price1" numeric(18,2),
    "base_price2" numeric(18,2),
    "base_price3" numeric(18,2),
    "base_price4" numeric(18,2),
    "base_price5" numeric(18,2),
    "base_price6" numeric(18,2),
    "base_price7" numeric(18,2),
    "base_price8" numeric(18,2),
    "cost_price" numeric(18,2),
    primary key ("branch_no", "item_no")
);
create table dbo."t_pc_price_flow_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_no" text,
    "real_qty" numeric(16,4),
    "sub_amt" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_pc_price_flow_master" (
    "sheet_no" varchar(128) not null,
    "import_flag" text,
    "total_v" numeric(18,2),
    "audit_money_limit" numeric(18,2),
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_pf_sheet_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_no" text,
    "old_price" numeric(18,2),
    "new_price" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_pf_sheet_master" (
    "sheet_no" varchar(128) not null,
    "branch_list" text,
    "supcust_no" text,
    "start_date" timestamp(3),
    "end_date" timestamp(3),
    "stop_date" timestamp(3),
    "stop_man" text,
    "audit_status" text,
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_pm_sheet_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "item_barcode" text,
    "package_ratio" numeric(18,2),
    "valid_price" numeric(18,2),
    "item_no" text,
    "real_qty" numeric(16,4),
    "sub_amt" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_pm_sheet_master" (
    "sheet_no" varchar(128) not null,
    "supcust_no" text,
    "d_branch_no" text,
    "voucher_no" text,
    "order_man" text,
    "pay_date" timestamp(3),
    "valid_date" timestamp(3),
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_rm_as_flow" (
    "com_no" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "flow_no" text,
    "code_id" text,
    "as_amt" numeric(18,2),
    "oper_id" text,
    "oper_date" timestamp(3),
    "memo" text,
    primary key ("com_no")
);
create table dbo."t_rm_as_info" (
    "flow_no" varchar(128) not null,
    "code_id" text,
    "item_no" text,
    "item_barcode" text,
    "as_oper" text,
    "as_tel" text,
    "as_date" timestamp(3),
    "as_amt" numeric(18,2),
    "oper_id" text,
    "oper_date" timestamp(3),
    "as_info" text,
    "memo" text,
    primary key ("flow_no")
);
create table dbo."t_rm_counter" (
    "counter_id" varchar(128) not null,
    "counter_name" text,
    "sale_status" text,
    "memo" text,
    primary key ("counter_id")
);
create table dbo."t_rm_delivery_staff" (
    "delivery_staff_id" varchar(128) not null,
    primary key ("delivery_staff_id")
);
create table dbo."t_rm_giftcert_baseinfo" (
    "cert_code" varchar(128) not null,
    primary key ("cert_code")
);
create table dbo."t_rm_giftcert_genset" (
    "cert_code" varchar(128) not null,
    "gen_type" text,
    "random_num" int not null,
    "prefix" text,
    "suffiex" text,
    "prefix_type" text,
    "start_no" text,
    "step" int not null,
    primary key ("cert_code")
);
create table dbo."t_rm_giftcert_sendbranch" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_giftcert_usebranch" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_giftgoods" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_payflow" (
    "flow_no" varchar(128) not null,
    primary key ("flow_no")
);
create table dbo."t_rm_payin_detail" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_payin_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_rm_plan_branch" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_plan_master" (
    "plan_no" varchar(128) not null,
    primary key ("plan_no")
);
create table dbo."t_rm_plan_rule" (
    "rule_no" varchar(128) not null,
    primary key ("rule_no")
);
create table dbo."t_rm_saleflow" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_saleman" (
    "sale_id" varchar(128) not null,
    primary key ("sale_id")
);
create table dbo."t_rm_tend_vip_conver_detail" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_tend_vip_conver_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_rm_tend_vip_info" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_tend_vip_item_info" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_acclist" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_area" (
    "area_id" varchar(128) not null,
    primary key ("area_id")
);
create table dbo."t_rm_vip_delivery_time" (
    "id" int not null default nextval('dbo.identity_seq'),
    primary key ("id")
);
create table dbo."t_rm_vip_info" (
    "card_id" varchar(128) not null,
    primary key ("card_id")
);
create table dbo."t_rm_vip_info_tag" (
    "card_id" varchar(128) not null,
    "tag_id" varchar(128) not null,
    "oper_id" text,
    "oper_date" timestamp(3),
    primary key ("card_id", "tag_id")
);
create table dbo."t_rm_vip_notdelivery_week" (
    "id" int not null default nextval('dbo.identity_seq'),
    primary key ("id")
);
create table dbo."t_rm_vip_plus" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "plus_no" text,
    "plus_name" text,
    "sale_price" numeric(18,2) not null,
    "valid_days" int not null,
    "vip_type" text,
    "dpfm_type" text,
    "return_rate" numeric(16,4) not null,
    "source_price" numeric(18,2) not null,
    "demo_flag" text,
    "memo" text,
    "stop_flag" text,
    "limit_consume" numeric(18,2) not null,
    "consume_rate" numeric(16,4) not null,
    "spec_flag" text,
    "check_flag" text,
    "check_items" text,
    "upgrade_cardtype" text,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_plus_gift_set" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "plus_no" text,
    "plan_type" text,
    "gift_type" text,
    "gift_no" text,
    "gift_qty" int,
    "gift_date" int,
    "gift_amt" numeric(18,2),
    "gift_acc" numeric(18,2),
    "gift_acctime" numeric(18,2),
    "gift_amttype" text,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_plusdetail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "stop_flag" text,
    "stop_date" timestamp(3),
    "plus_price" numeric(16,4) not null,
    "limit_month_qty" numeric(16,4) not null,
    "limit_month_consume" numeric(16,4) not null,
    "limit_year_qty" numeric(16,4) not null,
    "limit_year_consume" numeric(16,4) not null,
    "memo" text,
    "item_no" text,
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_plusmaster" (
    "sheet_no" varchar(128) not null,
    "plan_name" text,
    "start_date" timestamp(3),
    "end_date" timestamp(3),
    "stop_flag" text,
    "stop_date" timestamp(3),
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "oper_date" timestamp(3),
    "oper_id" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_rm_vip_reserve_milk_plan" (
    "id" int not null default nextval('dbo.identity_seq'),
    "plan_state" int not null,
    "item_no" text,
    "unit_price" numeric(18,2),
    "branch_no" text,
    primary key ("id")
);
create table dbo."t_rm_vip_savelist" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_rm_vip_saveset" (
    "flow_id" int not null default nextval('dbo.identity_seq'),
    primary key ("flow_id")
);
create table dbo."t_rm_vip_speprice_branch" (
    "sheet_no" varchar(128) not null,
    "branch_no" varchar(128) not null,
    primary key ("sheet_no", "branch_no")
);
create table dbo."t_rm_vip_speprice_detail" (
    "sheet_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    "sale_price" numeric(16,4),
    "vip_sheet_qty" numeric(16,4),
    primary key ("sheet_no", "item_no")
);
create table dbo."t_rm_vip_speprice_master" (
    "sheet_no" varchar(128) not null,
    "sheet_memo" text,
    "begin_date" timestamp(3) not null,
    "end_date" timestamp(3) not null,
    "vip_type" text,
    "oper_date" timestamp(3) not null,
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    "approve_flag" int not null,
    "oper_branch" text,
    "mode_type" text,
    "total_limit_qty" numeric(18,2),
    "vip_limit_qty" numeric(18,2),
    "day_limit_qty" numeric(18,2),
    primary key ("sheet_no")
);
create table dbo."t_rm_vip_speprice_saleflow" (
    "flow_id" bigint not null default nextval('dbo.identity_seq'),
    "sheet_no" text,
    "item_no" text,
    "card_id" text,
    "flow_no" text,
    "qty" numeric(18,2),
    "sale_date" timestamp(3),
    primary key ("flow_id")
);
create table dbo."t_rm_vip_storedinfo" (
    "server_no" varchar(128) not null,
    primary key ("server_no")
);
create table dbo."t_rm_vip_type" (
    "type_id" varchar(128) not null,
    primary key ("type_id")
);
create table dbo."t_rm_vip_visit_master" (
    "sheet_no" varchar(128) not null,
    primary key ("sheet_no")
);
create table dbo."t_sys_columns" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_connection" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_customer" (
    "branch_no" varchar(128) not null,
    primary key ("branch_no")
);
create table dbo."t_sys_grid_column_setting" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_grid_pattern" (
    "oper_id" varchar(128) not null,
    "grid_flag" varchar(128) not null,
    "grid_pattern" text,
    primary key ("oper_id", "grid_flag")
);
create table dbo."t_sys_mac" (
    "mac_id" varchar(128) not null,
    "mac_addr" text,
    "approve_flag" boolean,
    primary key ("mac_id")
);
create table dbo."t_sys_mailmsg_info" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_menu" (
    "menu_id" varchar(128) not null,
    primary key ("menu_id")
);
create table dbo."t_sys_menu_sub" (
    "sub_id" varchar(128) not null,
    primary key ("sub_id")
);
create table dbo."t_sys_oper_data_grant" (
    "oper_id" varchar(128) not null,
    "data_type" varchar(128) not null,
    "data_no" varchar(128) not null,
    primary key ("oper_id", "data_type", "data_no")
);
create table dbo."t_sys_oper_desktop" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_oper_roles" (
    "oper_id" varchar(128) not null,
    "role_id" varchar(128) not null,
    primary key ("oper_id", "role_id")
);
create table dbo."t_sys_operator" (
    "oper_id" varchar(128) not null,
    "oper_name" text,
    "oper_pw" text,
    "branch_no" text,
    "approval_mac_flag" boolean,
    "oper_status" text,
    "data_grant" text,
    "price_grant" text,
    "stock_flag" text,
    "other_stock_flag" text,
    "super_grant_flag" text,
    primary key ("oper_id")
);
create table dbo."t_sys_operator_mac" (
    "flow_id" numeric(18,0) not null,
    "oper_id" text,
    "mac_addr" text,
    primary key ("flow_id")
);
create table dbo."t_sys_posprint_info" (
    "print_id" varchar(128) not null,
    primary key ("print_id")
);
create table dbo."t_sys_print_column_setting" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_print_paper" (
    "paper_id" varchar(128) not null,
    primary key ("paper_id")
);
create table dbo."t_sys_print_template" (
    "template_id" varchar(128) not null,
    primary key ("template_id")
);
create table dbo."t_sys_role" (
    "role_id" varchar(128) not null,
    "project_role" int,
    primary key ("role_id")
);
create table dbo."t_sys_role_grant" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_sys_saving_grant" (
    "branch_no" varchar(128) not null,
    primary key ("branch_no")
);
create table dbo."t_sys_sheet_master_info" (
    "sheet_id" varchar(128) not null,
    primary key ("sheet_id")
);
create table dbo."t_sys_sheet_no" (
    "sheet_id" varchar(128) not null,
    primary key ("sheet_id")
);
create table dbo."t_sys_sheetno_flow" (
    "sheet_id" varchar(128) not null,
    "branch_no" varchar(128) not null,
    "sheet_value" int,
    "temp_value" int,
    "last_time" timestamp(3),
    primary key ("sheet_id", "branch_no")
);
create table dbo."t_sys_system" (
    "sys_var_id" varchar(128) not null,
    "sys_var_value" text,
    "sys_ver_flag" text,
    primary key ("sys_var_id")
);
create table dbo."t_ts_plan_info" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "ts_plan_no" text,
    "ts_plan_name" text,
    "ts_plan_exp" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    "memo" text,
    primary key ("flow_id")
);
create table dbo."t_ts_plan_template" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "ts_plan_no" text,
    "template_no" text,
    "table_name" text,
    "template_name" text,
    "data_url" text,
    "sort_no" int not null,
    primary key ("flow_id")
);
create table dbo."t_ts_setup" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "branch_no" text,
    "oper_id" text,
    "ts_plan_no" text,
    "ts_url" text,
    "ts_exp" text,
    "begin_date" timestamp(3),
    "end_date" timestamp(3),
    "begin_time" timestamp(3),
    "end_time" timestamp(3),
    "memo" text,
    primary key ("flow_id")
);
create table dbo."t_vip_bd_plan_cert" (
    "plan_no" varchar(128) not null,
    "cert_code" varchar(128) not null,
    "send_num" numeric(18,2),
    primary key ("plan_no", "cert_code")
);
create table dbo."t_vip_bd_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "plan_memo" text,
    "begin_date" timestamp(3),
    "end_date" timestamp(3),
    "vip_type" text,
    "chk_amt" text,
    "send_amt" numeric(18,2),
    "chk_acc" text,
    "send_acc" numeric(18,2),
    "chk_cert" text,
    "approve_flag" text,
    "oper_date" timestamp(3),
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    primary key ("plan_no")
);
create table dbo."t_vip_birthday_plan_branch" (
    "plan_no" varchar(128) not null,
    "branch_no" varchar(128) not null,
    primary key ("plan_no", "branch_no")
);
create table dbo."t_vip_birthday_plan_detail" (
    "plan_no" varchar(128) not null,
    "code_no" varchar(128) not null,
    "plan_type" int not null,
    primary key ("plan_no", "code_no")
);
create table dbo."t_vip_birthday_plan_flow" (
    "flow_id" bigint not null default nextval('dbo.identity_seq'),
    "plan_no" text,
    "card_id" text,
    "branch_no" text,
    "flow_no" text,
    "oper_date" timestamp(3) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_birthday_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "plan_memo" text,
    "begin_date" timestamp(3) not null,
    "end_date" timestamp(3) not null,
    "weeks" text,
    "vip_type" text,
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    "approve_flag" int not null,
    "plan_type" int not null,
    "day_type" int not null,
    "discount_value" numeric(18,2) not null,
    "max_num" numeric(18,2) not null,
    "oper_date" timestamp(3) not null,
    primary key ("plan_no")
);
create table dbo."t_vip_certbags_flow" (
    "flow_id" varchar(128) not null,
    "card_id" text,
    "certbags_id" text,
    "sale_num" numeric(18,2),
    "certbags_price" numeric(18,2),
    "flow_no" text,
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    primary key ("flow_id")
);
create table dbo."t_vip_certbags_set" (
    "certbags_id" varchar(128) not null,
    "certbags_name" text,
    "memo" text,
    "certbags_price" numeric(18,2),
    "status" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    primary key ("certbags_id")
);
create table dbo."t_vip_certbags_set_detail" (
    "certbags_id" varchar(128) not null,
    "cert_code" varchar(128) not null,
    "cert_num" numeric(18,2),
    primary key ("certbags_id", "cert_code")
);
create table dbo."t_vip_fa_plan_detail" (
    "plan_no" varchar(128) not null,
    "code_no" varchar(128) not null,
    "push_amt" numeric(16,4),
    primary key ("plan_no", "code_no")
);
create table dbo."t_vip_fa_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "plan_memo" text,
    "begin_date" timestamp(3),
    "end_date" timestamp(3),
    "push_type" text,
    "push_way" text,
    "vip_type" text,
    "approve_flag" text,
    "oper_date" timestamp(3),
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    "deduct_rate1" numeric(18,2) not null,
    "deduct_rate2" numeric(18,2) not null,
    primary key ("plan_no")
);
create table dbo."t_vip_fa_plan_result" (
    "flow_id" numeric(18,0) not null,
    "referer_id" text,
    "card_id" text,
    "flow_no" text,
    "branch_no" text,
    "oper_date" timestamp(3),
    "item_no" text,
    "sale_qty" numeric(18,2),
    "sale_amt" numeric(18,2),
    "deduct_rate" numeric(18,2),
    "deduct_amt" numeric(18,2),
    "plan_no" text,
    "cal_date" timestamp(3),
    "Fa_status" text,
    "fa_date" timestamp(3),
    "fa_flow_no" text,
    primary key ("flow_id")
);
create table dbo."t_vip_init_member_type" (
    "branch_no" varchar(128) not null,
    "type_id" varchar(128) not null,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("branch_no", "type_id")
);
create table dbo."t_vip_ls_plan_branch" (
    "plan_no" varchar(128) not null,
    "branch_no" varchar(128) not null,
    primary key ("plan_no", "branch_no")
);
create table dbo."t_vip_ls_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "plan_memo" text,
    "begin_date" timestamp(3),
    "end_date" timestamp(3),
    "vip_type" text,
    "usedcert_num" int,
    "approve_flag" text,
    "oper_date" timestamp(3),
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    "branch_flag" text,
    primary key ("plan_no")
);
create table dbo."t_vip_ls_send_cert" (
    "plan_no" varchar(128) not null,
    "cert_code" varchar(128) not null,
    "send_num" numeric(18,2),
    primary key ("plan_no", "cert_code")
);
create table dbo."t_vip_ls_statistics_cert" (
    "plan_no" varchar(128) not null,
    "cert_code" varchar(128) not null,
    primary key ("plan_no", "cert_code")
);
create table dbo."t_vip_marketing_group_detail" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_marketing_group_items" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_marketing_group_master" (
    "group_id" varchar(128) not null,
    primary key ("group_id")
);
create table dbo."t_vip_marketing_group_vip" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_normal_cert" (
    "card_type" varchar(128) not null,
    "send_type" varchar(128) not null,
    "cert_code" varchar(128) not null,
    "send_num" numeric(18,2),
    primary key ("card_type", "send_type", "cert_code")
);
create table dbo."t_vip_normal_marketingset" (
    "card_type" varchar(128) not null,
    "New_chk_giftcert" text,
    "New_gift_type" text,
    "New_send_qty" numeric(18,2),
    "New_chk_amt" text,
    "New_amt" numeric(18,2),
    "New_chk_acc" text,
    "New_acc_num" numeric(18,2),
    "Birth_send_day" numeric(18,2),
    "Birth_chk_giftcert" text,
    "Birth_gift_type" text,
    "Birth_send_qty" numeric(18,2),
    "Birth_chk_amt" text,
    "Birth_amt" numeric(18,2),
    "Birth_chk_acc" text,
    "Birth_acc_num" numeric(18,2),
    "Recom_chk_giftcert" text,
    "Recom_gift_type" text,
    "Recom_send_qty" numeric(18,2),
    "Recom_chk_amt" text,
    "Recom_amt" numeric(18,2),
    "Recom_chk_acc" text,
    "Recom_acc_num" numeric(18,2),
    "Oper_date" timestamp(3),
    "Oper_id" text,
    primary key ("card_type")
);
create table dbo."t_vip_pj_plan_cert" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_pj_plan_master" (
    "plan_no" varchar(128) not null,
    primary key ("plan_no")
);
create table dbo."t_vip_rebate_plan_branch" (
    "plan_no" varchar(128) not null,
    "branch_no" varchar(128) not null,
    primary key ("plan_no", "branch_no")
);
create table dbo."t_vip_rebate_plan_exclude" (
    "plan_no" varchar(128) not null,
    "item_no" varchar(128) not null,
    primary key ("plan_no", "item_no")
);
create table dbo."t_vip_rebate_plan_master" (
    "plan_no" varchar(128) not null,
    "plan_name" text,
    "vip_type" text,
    "plan_conditions" text,
    "reward_ratio" numeric(18,2) not null,
    "approve_flag" text,
    "oper_date" timestamp(3),
    "plan_limit" text,
    "begin_date" timestamp(3),
    "end_date" timestamp(3),
    "oper_man" text,
    "confirm_date" timestamp(3),
    "confirm_man" text,
    "stop_date" timestamp(3),
    "stop_man" text,
    "vip_group" text,
    "memo" text,
    "spec_flag" text,
    "check_flag" text,
    "check_items" text,
    primary key ("plan_no")
);
create table dbo."t_vip_rebate_plan_range" (
    "plan_no" varchar(128) not null,
    "code_no" varchar(128) not null,
    primary key ("plan_no", "code_no")
);
create table dbo."t_vip_rebate_sale_compute" (
    "flow_id" varchar(128) not null,
    "plan_no" text,
    "com_no" numeric(18,2) not null,
    "flow_no" text,
    "rebate_amt" numeric(18,2) not null,
    "sale_amt" numeric(18,2) not null,
    "item_no" text,
    "cls_no" text,
    "brand_no" text,
    "rebate_status" text,
    "oper_date" timestamp(3) not null,
    "sale_date" timestamp(3) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_rebate_system_set" (
    "sys_var_id" varchar(128) not null,
    "sys_var_name" text,
    "sys_var_value" text,
    "memo" text,
    "branch_no" text,
    "flow_id" numeric(18,2),
    "oper_date" timestamp(3),
    primary key ("sys_var_id")
);
create table dbo."t_vip_repurchase_plan_cert" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_repurchase_plan_master" (
    "plan_no" varchar(128) not null,
    primary key ("plan_no")
);
create table dbo."t_vip_saleman_deduct_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "sale_id" text,
    "deduct_no" text,
    "start_goal" numeric(18,2),
    "end_goal" numeric(18,2),
    "deduct_rate" numeric(18,2),
    primary key ("flow_id")
);
create table dbo."t_vip_saleman_deduct_set" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "sale_id" text,
    "deduct_no" text,
    "deduct_way" text,
    "ladder_flag" text,
    "memo" text,
    "oper_id" text,
    "oper_date" timestamp(3),
    primary key ("flow_id")
);
create table dbo."t_vip_saleman_deduct_type" (
    "deduct_no" varchar(128) not null,
    "deduct_name" text,
    "use_flag" text,
    primary key ("deduct_no")
);
create table dbo."t_vip_saleman_plan" (
    "sale_id" varchar(128) not null,
    "vip_qty" numeric(18,2),
    "vip_qty_n" numeric(18,2),
    "vip_qty_o" numeric(18,2),
    "yf_qty" numeric(18,2),
    "yf_qty_n" numeric(18,2),
    "yf_qty_o" numeric(18,2),
    "sale_qty" numeric(18,2),
    "sale_qty_n" numeric(18,2),
    "sale_qty_o" numeric(18,2),
    "sale_amt" numeric(18,2),
    "sale_amt_n" numeric(18,2),
    "sale_amt_o" numeric(18,2),
    "allsale_qty" numeric(18,2),
    "allsale_qty_n" numeric(18,2),
    "allsale_qty_o" numeric(18,2),
    "allsale_amt" numeric(18,2),
    "allsale_amt_n" numeric(18,2),
    "allsale_amt_o" numeric(18,2),
    "ret_qty" numeric(18,2),
    "ret_qty_n" numeric(18,2),
    "ret_qty_o" numeric(18,2),
    "avg_price" numeric(18,2),
    "avg_price_n" numeric(18,2),
    "avg_price_o" numeric(18,2),
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    "memo" text,
    primary key ("sale_id")
);
create table dbo."t_vip_saleman_plan_result" (
    "sale_id" varchar(128) not null,
    "plan_year" varchar(128) not null,
    "plan_month" varchar(128) not null,
    "vip_qty" numeric(18,2),
    "vip_qty_n" numeric(18,2),
    "vip_qty_o" numeric(18,2),
    "vip_qty_r" numeric(18,2),
    "vip_qty_n_r" numeric(18,2),
    "vip_qty_o_r" numeric(18,2),
    "yf_qty" numeric(18,2),
    "yf_qty_n" numeric(18,2),
    "yf_qty_o" numeric(18,2),
    "yf_qty_r" numeric(18,2),
    "yf_qty_n_r" numeric(18,2),
    "yf_qty_o_r" numeric(18,2),
    "sale_qty" numeric(18,2),
    "sale_qty_n" numeric(18,2),
    "sale_qty_o" numeric(18,2),
    "sale_qty_r" numeric(18,2),
    "sale_qty_n_r" numeric(18,2),
    "sale_qty_o_r" numeric(18,2),
    "sale_amt" numeric(18,2),
    "sale_amt_n" numeric(18,2),
    "sale_amt_o" numeric(18,2),
    "sale_amt_r" numeric(18,2),
    "sale_amt_n_r" numeric(18,2),
    "sale_amt_o_r" numeric(18,2),
    "allsale_qty" numeric(18,2),
    "allsale_qty_n" numeric(18,2),
    "allsale_qty_o" numeric(18,2),
    "allsale_qty_r" numeric(18,2),
    "allsale_qty_n_r" numeric(18,2),
    "allsale_qty_o_r" numeric(18,2),
    "allsale_amt" numeric(18,2),
    "allsale_amt_n" numeric(18,2),
    "allsale_amt_o" numeric(18,2),
    "allsale_amt_r" numeric(18,2),
    "allsale_amt_n_r" numeric(18,2),
    "allsale_amt_o_r" numeric(18,2),
    "ret_qty" numeric(18,2),
    "ret_qty_n" numeric(18,2),
    "ret_qty_o" numeric(18,2),
    "ret_qty_r" numeric(18,2),
    "ret_qty_n_r" numeric(18,2),
    "ret_qty_o_r" numeric(18,2),
    "avg_price" numeric(18,2),
    "avg_price_n" numeric(18,2),
    "avg_price_o" numeric(18,2),
    "avg_price_r" numeric(18,2),
    "avg_price_n_r" numeric(18,2),
    "avg_price_o_r" numeric(18,2),
    "oper_id" text,
    "oper_date" timestamp(3) not null,
    primary key ("sale_id", "plan_year", "plan_month")
);
create table dbo."t_vip_ws_plan_cert" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_ws_plan_items" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_ws_plan_master" (
    "plan_no" varchar(128) not null,
    primary key ("plan_no")
);
create table dbo."t_vip_ws_plan_project" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_vip_ws_plan_vip" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_wm_sheet_detail" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "package_ratio" numeric(18,2),
    "valid_price" numeric(18,2),
    "item_no" text,
    "real_qty" numeric(16,4),
    "sub_amt" numeric(18,2),
    "row_id" numeric(18,2),
    "sheet_no" text,
    primary key ("flow_id")
);
create table dbo."t_wm_sheet_detail_extension" (
    "flow_id" numeric(18,0) not null,
    primary key ("flow_id")
);
create table dbo."t_wm_sheet_master" (
    "sheet_no" varchar(128) not null,
    "supcust_no" text,
    "car_id" text,
    "voucher_no" text,
    "valid_date" timestamp(3),
    "order_status" text,
    "approve_flag" text,
    "confirm_man" text,
    "work_date" timestamp(3),
    "sheet_amt" numeric(18,2),
    "branch_no" text,
    "oper_date" timestamp(3),
    "oper_id" text,
    "branch_flag" text,
    "memo" text,
    "trans_no" text,
    "time_stamp" bytea not null default dbo.next_rowversion(),
    "print_num" int,
    primary key ("sheet_no")
);
create table dbo."t_wx_alipay_set" (
    "branch_no" varchar(128) not null,
    "sys_var_id" varchar(128) not null,
    "sys_var_value" text,
    primary key ("branch_no", "sys_var_id")
);
create table dbo."t_wx_lottery_draw_info" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "id" bigint not null,
    "shopid" text,
    "award_name" text,
    "typeflag" int not null,
    "fullmoney" numeric(18,2),
    "starttime" timestamp(3) not null,
    "endtime" timestamp(3) not null,
    "num" numeric(18,2) not null,
    "onlineoroffline" int not null,
    "award_id" bigint,
    "useflag" text,
    "num2" numeric(18,2) not null,
    "num3" numeric(18,2) not null,
    "num4" numeric(18,2) not null,
    "num5" numeric(18,2) not null,
    "num6" numeric(18,2) not null,
    "fullmoney2" numeric(18,2),
    "fullmoney3" numeric(18,2),
    "fullmoney4" numeric(18,2),
    "fullmoney5" numeric(18,2),
    "fullmoney6" numeric(18,2),
    "award_id2" bigint,
    "award_id3" bigint,
    "award_id4" bigint,
    "award_id5" bigint,
    "award_id6" bigint,
    primary key ("flow_id")
);
create table dbo."t_wx_lottery_draw_info_temp" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "flow_no" text,
    "card_id" text,
    "sale_amount" numeric(18,2) not null,
    "oper_date" timestamp(3) not null,
    primary key ("flow_id")
);
create table dbo."t_wx_relevance_info" (
    "flow_id" numeric(18,0) not null default nextval('dbo.identity_seq'),
    "shopid" text,
    "item_no" text,
    "awardorder_id" bigint not null,
    primary key ("flow_id")
);
create table dbo."t_yun_report" (
    "Id" varchar(128) not null,
    "Title" text,
    "Code" text,
    "TypeNo" text,
    "QueryName" text,
    "QueryType" int not null,
    "DefaultSort" text,
    "SortOrder" text,
    "Desc" text,
    "Author" text,
    "Version" text,
    "RequiredVer" text,
    "MenuId" text,
    primary key ("Id")
);
create table dbo."t_yun_report_param" (
    "Id" varchar(128) not null,
    primary key ("Id")
);
create trigger t_fm_charge_master_rowversion before update on dbo."t_fm_charge_master" for each row execute function dbo.touch_rowversion();
create trigger t_fm_recpay_gx_master_rowversion before update on dbo."t_fm_recpay_gx_master" for each row execute function dbo.touch_rowversion();
create trigger t_fm_recpay_ly_master_rowversion before update on dbo."t_fm_recpay_ly_master" for each row execute function dbo.touch_rowversion();
create trigger t_im_check_master_rowversion before update on dbo."t_im_check_master" for each row execute function dbo.touch_rowversion();
create trigger t_im_comb_split_master_rowversion before update on dbo."t_im_comb_split_master" for each row execute function dbo.touch_rowversion();
create trigger t_im_sheet_master_rowversion before update on dbo."t_im_sheet_master" for each row execute function dbo.touch_rowversion();
create trigger t_kb_sheet_master_rowversion before update on dbo."t_kb_sheet_master" for each row execute function dbo.touch_rowversion();
create trigger t_pc_price_flow_master_rowversion before update on dbo."t_pc_price_flow_master" for each row execute function dbo.touch_rowversion();
create trigger t_pf_sheet_master_rowversion before update on dbo."t_pf_sheet_master" for each row execute function dbo.touch_rowversion();
create trigger t_pm_sheet_master_rowversion before update on dbo."t_pm_sheet_master" for each row execute function dbo.touch_rowversion();
create trigger t_rm_vip_plusmaster_rowversion before update on dbo."t_rm_vip_plusmaster" for each row execute function dbo.touch_rowversion();
create trigger t_wm_sheet_master_rowversion before update on dbo."t_wm_sheet_master" for each row execute function dbo.touch_rowversion();
