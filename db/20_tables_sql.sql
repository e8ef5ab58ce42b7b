-- Tables that the program's SQL text names but no EF entity maps (parts 001-006 and 008), with the columns that
-- SQL uses. Tables of the EF model are in 10_tables.sql (generated from the entities).

-- 002 OperGrantService.SaveWxdQrCode: select pic_data, qrcode_type, oper_date from t_wxd_qrcode_image
create table if not exists dbo.t_wxd_qrcode_image (
    qrcode_type varchar(20) not null primary key,
    pic_data bytea,
    oper_date timestamp(3)
);

-- 002 ItemInfoService.AddItemChangeRecord: INSERT t_rm_milk_record (plan_id, card_id, item_no_new, ...)
create table if not exists dbo.t_rm_milk_record (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    plan_id int,
    card_id varchar(40),
    item_no_new varchar(40),
    item_no_old varchar(40),
    unit_price_new numeric(16,4),
    unit_price_old numeric(16,4),
    oper_id varchar(20),
    sale_id varchar(20),
    branch_no varchar(20),
    oper_date timestamp(3)
);

-- 002 SheetNoService: master tables whose sheet numbers it checks (select count(1) / max(sheet_no) ... where sheet_no ...)
create table if not exists dbo.t_fm_recpay_fl_master (
    sheet_no varchar(40) not null primary key
);
create table if not exists dbo.t_rm_vipcumalativefullgift_master (
    sheet_no varchar(40) not null primary key
);
create table if not exists dbo.t_rm_vipscorerule_master (
    sheet_no varchar(40) not null primary key
);
create table if not exists dbo.t_rm_vipscoregift_master (
    sheet_no varchar(40) not null primary key
);
