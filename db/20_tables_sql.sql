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

-- 010 CommonDAL.GetRightButtons (RightModule, every page behind it that has a menuId):
-- select grant_id as GRANT_ID, buttons as BUTTONS from t_sys_menu_btns where menu_id = @menu_id order by grant_id
-- grant_id: 1 add, 2 edit, 3 delete, 4 query, 5 export, 6 approve; buttons: the button ids, comma separated.
create table if not exists dbo.t_sys_menu_btns (
    menu_id varchar(20) not null,
    grant_id varchar(10) not null,
    buttons text,
    primary key (menu_id, grant_id)
);

-- 010 RMVipInfoDAL.GetProName: select upper(type_no) as type_no, type_name, use_flag from t_bd_base_code_type where ...
-- (the code types of t_bd_base_code: names of member properties V0..V9 and special dates D1..D3)
create table if not exists dbo.t_bd_base_code_type (
    type_no varchar(20) not null primary key,
    type_name text,
    use_flag text
);

-- 009 report queries, ChartCouponAnalysis: the single coupons of a coupon set (t_rm_giftcert_baseinfo),
-- as 007 reads them (giftcert_no, gift_money; Prc_RptGiftQury filters oper_date, status, oper_id, giftcert_no).
-- Issued: oper_date/send_branch; used: status '1', flow_no (t_rm_saleflow/t_rm_payflow), use_branch, pay_date.
create table if not exists dbo.t_rm_gift_certificate (
    giftcert_no varchar(40) not null primary key,  -- 券号
    cert_code varchar(40),                         -- 券套号 (t_rm_giftcert_baseinfo.cert_code)
    gift_money numeric(16,4),                      -- 面额
    card_id varchar(40),                           -- 领券会员 (t_rm_vip_info.card_id)
    status varchar(1) not null default '0',        -- 0 未使用, 1 已使用, 2 作废
    oper_id varchar(20),                           -- 发券人
    oper_date timestamp(3),                        -- 发券时间
    send_branch varchar(20),                       -- 发券门店
    end_date timestamp(3),                         -- 有效期至
    flow_no varchar(40),                           -- 使用的销售单号
    use_branch varchar(20),                        -- 使用门店
    pay_date timestamp(3)                          -- 使用时间
);

-- 009 report queries, WRptLotteryRecords / WRptLotteryQuery (and its CashPrize): one row per WeChat
-- lottery draw of a member in an activity (t_wx_lottery_draw_info.id); a won draw has is_win '1' and its award;
-- cashing it sets is_cashed '1', cashed_date and cashed_oper_id.
create table if not exists dbo.t_wx_lottery_flow (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    draw_id bigint,                             -- 抽奖活动 (t_wx_lottery_draw_info.id)
    card_id varchar(40),                           -- 会员 (t_rm_vip_info.card_id)
    flow_no varchar(40),                           -- 获得抽奖机会的销售单号
    oper_date timestamp(3),                        -- 抽奖时间（中奖时间）
    is_win varchar(1) not null default '0',      -- 1 中奖
    award_id bigint,                               -- 奖品
    award_name text,                               -- 奖品名称
    is_cashed varchar(1) not null default '0',     -- 1 已兑奖
    cashed_date timestamp(3),                        -- 兑奖时间
    cashed_oper_id varchar(20)                       -- 兑奖操作员
);
