-- Gift certificates, sales targets and the stock ledger: the certificate type detail
-- (Prc/GiftCertificateSetDetail.aspx, menu 3201), the batch issue to members (Prc/GiftCertificateBatch.aspx, 3203), the
-- certificate query (Prc/RptGiftQury.aspx, 3202), a sales target (Rpt/AddTarget.aspx), the ledger recalculation
-- (Rpt/JxcBalance.aspx, D501) and the month close (Rpt/MonthBalance.aspx, D502): the tables and columns that
-- RMGiftCertificateDAL, RMGiftCertClsDAL, RptQueryDAL.GetGiftSum, TargetQueryDAL, JxcWeekDAL and JxcMonthDAL read and write.

-- A certificate type's settings (t_rm_giftcert_baseinfo: the model of the same name).
alter table dbo.t_rm_giftcert_baseinfo add column if not exists send_status varchar(1);          -- 1 允许发放，0 停止发放
alter table dbo.t_rm_giftcert_baseinfo add column if not exists pre_nums int;                    -- 预发数量，0 不限
alter table dbo.t_rm_giftcert_baseinfo add column if not exists validity_type varchar(1);        -- 1 固定日期，2 领券后按天
alter table dbo.t_rm_giftcert_baseinfo add column if not exists begin_date timestamp(3);
alter table dbo.t_rm_giftcert_baseinfo add column if not exists end_date timestamp(3);
alter table dbo.t_rm_giftcert_baseinfo add column if not exists start_day int;                   -- 领券后第 N 日起
alter table dbo.t_rm_giftcert_baseinfo add column if not exists validity_day int;                -- N 日内有效
alter table dbo.t_rm_giftcert_baseinfo add column if not exists week varchar(7);                 -- 星期一至日可用，'1'/'0'
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limit_sendbranch varchar(1);     -- 限定发放门店
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limit_usebranch varchar(1);      -- 限定使用门店
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limit_goods varchar(1);          -- 限定商品范围
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limit_goodstype varchar(1);      -- I 商品，C 类别，B 品牌
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limituse_day int;                -- 会员每日限用张数
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limitget_day int;                -- 会员每日限领张数
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limitget_all int;                -- 会员限领总张数
alter table dbo.t_rm_giftcert_baseinfo add column if not exists consume_amt numeric(18,2);       -- 满多少可用
alter table dbo.t_rm_giftcert_baseinfo add column if not exists limit_use_num int;               -- 一次可用张数
alter table dbo.t_rm_giftcert_baseinfo add column if not exists cert_clsno varchar(20);          -- 卡券类别
alter table dbo.t_rm_giftcert_baseinfo add column if not exists oper_id varchar(20);
alter table dbo.t_rm_giftcert_baseinfo add column if not exists oper_date timestamp(3);

-- The branches that may issue / use a certificate type, and its limited goods (item numbers, top classes or top
-- brands, as limit_goodstype says), one row each.
alter table dbo.t_rm_giftcert_sendbranch alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_giftcert_sendbranch add column if not exists cert_code varchar(40);
alter table dbo.t_rm_giftcert_sendbranch add column if not exists branch_no varchar(20);
alter table dbo.t_rm_giftcert_usebranch alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_giftcert_usebranch add column if not exists cert_code varchar(40);
alter table dbo.t_rm_giftcert_usebranch add column if not exists branch_no varchar(20);
create table if not exists dbo.t_rm_giftcert_goods (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    cert_code varchar(40) not null,                -- 券套
    code_id varchar(40) not null                   -- 商品、类别或品牌编码
);
create index if not exists ix_t_rm_giftcert_goods_cert on dbo.t_rm_giftcert_goods (cert_code);

-- Certificate classes (the detail page's class list; without rows it offers the default class "00").
create table if not exists dbo.t_rm_giftcert_cls (
    cert_clsno varchar(20) not null primary key,
    cert_clsname varchar(60)
);

-- A single certificate as the batch issue writes it: its validity start and kind (1 通用礼券, 2 抵货券, 3 吉祥卡).
alter table dbo.t_rm_gift_certificate add column if not exists begin_date timestamp(3);
alter table dbo.t_rm_gift_certificate add column if not exists gift_type varchar(1);

-- A member's shop assistant: a shop assistant operator (Sale_flag) sees only his own members when issuing.
alter table dbo.t_rm_vip_info add column if not exists sale_id varchar(20);

-- Sales targets: one per object (branch, class, brand, shop assistant, salesman or warehouse: plan_type 0-5) and
-- period (time_type 1 a year yyyy, 0 a month yyyy-MM).
create table if not exists dbo.t_da_sale_target (
    year_month varchar(7) not null,
    code_id varchar(40) not null,
    code_name varchar(100),
    plan_type varchar(1) not null,
    time_type varchar(1) not null,
    sale_amt numeric(18,2),
    profit_amt numeric(18,2),
    memo text,
    primary key (year_month, code_id, plan_type, time_type)
);

-- Branches whose last ledger recalculation failed, with the reason (the recalculation page lists them).
create table if not exists dbo.t_da_jxc_rerun_log (
    branch_no varchar(20) not null primary key,
    memo text,
    oper_date timestamp(3)
);

-- The certificate type detail's menu id, which opens the detail (its list page GiftCertificateSet.aspx is not in the
-- code); 90_seed.sql grants it to role 0001 with the other menus.
insert into dbo.t_sys_menu (menu_id, menu_name, menu_type, menu_code, net_flag) values
    ('3201', '礼券设置', 'EDIT', '~/ProCode/Prc/GiftCertificateSetDetail.aspx', '0')
on conflict (menu_id) do nothing;
