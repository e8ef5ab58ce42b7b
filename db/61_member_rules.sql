-- Member rules and plans: the tables and columns that the count-card plans (JCPlan,
-- JCPlanDetail), the points rules (ScoreRule), the upgrade rules (VipUpgrade), the points gifts and their redemption
-- (VipGoods, VipGoodsInput, ScoreToGoods), the cumulative-spend gift plans (VipCumalativeFullGiftSet), the marketing
-- plans (VipMarkPlanInfo) and the member visits (AddVisit, AddVip, VisitDetail) read and write.

-- Members: the columns the redemption, the visit selection and the marketing filter read (RMVipInfoDAL.GetVipInfo,
-- RMVipVisitMasterDAL, RmVipMkPlanDAL): points earned acc_num, points deducted dec_num, current points now_acc_num
-- (acc_num - dec_num), validity, password, sex, phone, birthday and the member's shop assistant.
alter table dbo.t_rm_vip_info add column if not exists acc_num numeric(16,4);
alter table dbo.t_rm_vip_info add column if not exists dec_num numeric(16,4);
alter table dbo.t_rm_vip_info add column if not exists now_acc_num numeric(16,4);
alter table dbo.t_rm_vip_info add column if not exists vip_start_date timestamp(3);
alter table dbo.t_rm_vip_info add column if not exists vip_end_date timestamp(3);
alter table dbo.t_rm_vip_info add column if not exists pass varchar(40);
alter table dbo.t_rm_vip_info add column if not exists vip_sex varchar(10);
alter table dbo.t_rm_vip_info add column if not exists vip_tel varchar(40);
alter table dbo.t_rm_vip_info add column if not exists birthday timestamp(3);
alter table dbo.t_rm_vip_info add column if not exists sale_man varchar(20);

-- Member types: whether the type earns points (acc_flag '1'), its area (branch_clsno) and its upgrade threshold
-- (RMVipTypeDAL: up_num for the points and recharge methods 0, 2, 4, 5; up_amt for the spend and balance methods 1, 3).
alter table dbo.t_rm_vip_type add column if not exists acc_flag varchar(1);
alter table dbo.t_rm_vip_type add column if not exists branch_clsno varchar(20);
alter table dbo.t_rm_vip_type add column if not exists up_num numeric(16,4);
alter table dbo.t_rm_vip_type add column if not exists up_amt numeric(16,4);
alter table dbo.t_rm_vip_type add column if not exists modify_oper varchar(20);
alter table dbo.t_rm_vip_type add column if not exists modify_date timestamp(3);

-- Points flow: one row per deduction, or per gift redeemed (RMVipInfoDAL.ScoreDec); acc_num is the change (negative),
-- remain_acc the points left.
alter table dbo.t_rm_vip_acclist alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_vip_acclist add column if not exists card_id varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists branch_no varchar(20);
alter table dbo.t_rm_vip_acclist add column if not exists oper_id varchar(20);
alter table dbo.t_rm_vip_acclist add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vip_acclist add column if not exists card_no varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists oper_type varchar(2);   -- 0 后台积分冲减/兑换
alter table dbo.t_rm_vip_acclist add column if not exists remain_acc numeric(16,4);
alter table dbo.t_rm_vip_acclist add column if not exists acc_num numeric(16,4);
alter table dbo.t_rm_vip_acclist add column if not exists item_no varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists item_barcode varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists item_qty numeric(16,4);
alter table dbo.t_rm_vip_acclist add column if not exists flow_no varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists memo text;
alter table dbo.t_rm_vip_acclist add column if not exists oper_guid varchar(60);

-- Count-card plans (RmVipStoredInfoDAL); the plan types are base codes of type JC.
alter table dbo.t_rm_vip_storedinfo add column if not exists server_name varchar(100);
alter table dbo.t_rm_vip_storedinfo add column if not exists server_id varchar(20);
alter table dbo.t_rm_vip_storedinfo add column if not exists branch_no text;              -- ALL 或以逗号分隔的门店
alter table dbo.t_rm_vip_storedinfo add column if not exists stored_flag varchar(1);       -- 0 普通卡，其他不限次
alter table dbo.t_rm_vip_storedinfo add column if not exists consum_amt numeric(16,4);
alter table dbo.t_rm_vip_storedinfo add column if not exists consum_count int;
alter table dbo.t_rm_vip_storedinfo add column if not exists valid_days int;
alter table dbo.t_rm_vip_storedinfo add column if not exists stop_flag varchar(1);
alter table dbo.t_rm_vip_storedinfo add column if not exists memo text;
alter table dbo.t_rm_vip_storedinfo add column if not exists oper_date timestamp(3);

-- Members' count-card recharges (RmVipStoredBll.IsJCPlanExist: a plan with recharges is not deleted).
create table if not exists dbo.t_rm_vip_stored (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40),
    server_no varchar(40),                         -- 计次方案
    branch_no varchar(20),
    consum_count int,                              -- 充值次数
    valid_date timestamp(3),
    oper_date timestamp(3)
);

-- Points gifts (RMVipGoodDAL): a gift item in one shop (or ALL) for a period; vg_num items for vg_vip_num points.
create table if not exists dbo.t_rm_vip_good (
    item_no varchar(40) not null,
    branch_no varchar(20) not null,
    vg_bdate timestamp(3) not null,
    vg_edate timestamp(3),
    vg_num int,
    vg_vip_num numeric(16,4),
    branch_flag varchar(20),                       -- 登记机构
    oper_date timestamp(3),
    flow_no numeric(18,0) not null default nextval('dbo.identity_seq') unique,   -- 礼品行的编号（POS 从 GetScoreGoods 取得）
    sold_qty numeric(16,4) not null default 0,     -- 已兑数量（POS 兑换成功后 UpdateSoldqty 累加）
    primary key (item_no, branch_no, vg_bdate)
);

-- Batch (barcode) stock dates that the redemption of multi-price items reads (RMVipGoodDAL.GetBatchItem).
alter table dbo.t_im_barcode_stock add column if not exists produce_date timestamp(3);
alter table dbo.t_im_barcode_stock add column if not exists valid_date timestamp(3);

-- Points rules per member type (RMVipSetDAL): the rule settings (t_rm_vip_reference, as the page's log names it), the
-- category/amount-range/brand rows (t_rm_vip_set) and the first-order bonus (t_rm_vip_giveset, give_type 1).
create table if not exists dbo.t_rm_vip_reference (
    vip_type varchar(20) not null,
    sys_var_id varchar(60) not null,
    sys_var_value text,
    primary key (vip_type, sys_var_id)
);
create table if not exists dbo.t_rm_vip_set (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    vip_type varchar(20) not null,
    jf_type varchar(1) not null,                   -- 4 类别，5～8 金额区间，9 品牌
    vip_item_cls varchar(40) not null default '',  -- 类别或品牌
    low_amt numeric(16,4) not null default 0,
    high_amt numeric(16,4) not null default 0,
    vip_amt numeric(16,4),                         -- 消费金额
    vip_num int,                                   -- 对应积分
    memo text
);
create table if not exists dbo.t_rm_vip_giveset (
    vip_type varchar(20) not null,
    give_type varchar(10) not null,                -- 1 首单赠送积分
    give_flag varchar(1),
    give_val varchar(20),
    oper_id varchar(20),
    oper_date timestamp(3),
    primary key (vip_type, give_type)
);

-- Member visits (RMVipVisitDAL): one row per member and visit subject (base codes of type VipBackVisitSubject) and
-- date; the subject's questions are t_rm_vip_visit_cls.
create table if not exists dbo.t_rm_vip_visit (
    visit_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40),
    visit_subject varchar(40),
    visit_date timestamp(3),
    branch_no varchar(20),
    visit_status varchar(1),                       -- 0 待回访，1～3 回访结果
    satisfaction_degree_1 int,
    satisfaction_degree_2 int,
    satisfaction_degree_3 int,
    satisfaction_degree_4 int,
    satisfaction_degree_5 int,
    satisfaction_degree_6 int,
    satisfaction_degree_7 int,
    visit_content text,
    oper_date timestamp(3),
    finish_date timestamp(3)
);
create table if not exists dbo.t_rm_vip_visit_cls (
    sub_no varchar(40) not null,
    row_id int not null,
    detail_content varchar(100),
    primary key (sub_no, row_id)
);

-- Cumulative-spend gift plans (RmVipCumalativeFullGiftDAL; sheet numbers LJ as 002's SheetNoService checks them).
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists range_flag varchar(1);   -- I 商品 B 品牌 C 类别 A 全部
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists approve_flag varchar(1); -- 0 未审核 1 已审核 2 终审
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists begin_date timestamp(3);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists end_date timestamp(3);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists vip_type varchar(20);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists branch_list text;       -- 以 | 分隔
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists buy_qty numeric(16,4);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists gift_qty numeric(16,4);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists sheet_memo text;
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists oper_branch varchar(20);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists oper_man varchar(20);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists confirm_man varchar(20);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists confirm_date timestamp(3);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists stop_man varchar(20);
alter table dbo.t_rm_vipcumalativefullgift_master add column if not exists stop_date timestamp(3);
create table if not exists dbo.t_rm_vipcumalativefullgift_detail (
    sheet_no varchar(40) not null,
    var_code varchar(40) not null,                 -- 商品、品牌或类别
    var_value varchar(1) not null,                 -- 0 累积买满范围，2 赠送商品
    primary key (sheet_no, var_code, var_value)
);

-- Marketing plans (RmVipMkPlanDAL; plan numbers MK), their members, gift items and coupons.
create table if not exists dbo.t_vip_mk_plan_master (
    plan_no varchar(40) not null primary key,
    plan_name varchar(100),
    plan_memo text,
    plan_type varchar(1),                          -- 1 新会员 2 生命周期 3 生日 4 沉睡 5 群 9 自定义
    find_cond text,                                -- 筛选条件（JSON），群方案为群编号
    send_type varchar(4),                          -- 商品、礼券、金额、文本各一位
    send_num int,
    send_amt numeric(16,4),
    send_content text,
    cert_code varchar(40),
    send_begin_date timestamp(3),
    send_end_date timestamp(3),
    approve_flag varchar(1),
    branch_flag varchar(20),
    oper_man varchar(20),
    oper_date timestamp(3),
    confirm_man varchar(20),
    confirm_date timestamp(3),
    stop_man varchar(20),
    stop_date timestamp(3)
);
create table if not exists dbo.t_vip_mk_plan_vip (
    plan_no varchar(40) not null,
    card_id varchar(40) not null,
    primary key (plan_no, card_id)
);
create table if not exists dbo.t_vip_mk_plan_item (
    plan_no varchar(40) not null,
    item_no varchar(40) not null,
    send_num int,
    primary key (plan_no, item_no)
);
create table if not exists dbo.t_vip_mk_plan_cert (
    plan_no varchar(40) not null,
    cert_code varchar(40) not null,
    send_num int,
    primary key (plan_no, cert_code)
);

-- Marketing groups (group plans): the name and description the plan page lists (GetAllGroups).
alter table dbo.t_vip_marketing_group_master add column if not exists flow_id numeric(18,0) default nextval('dbo.identity_seq');
alter table dbo.t_vip_marketing_group_master add column if not exists group_name varchar(100);
alter table dbo.t_vip_marketing_group_master add column if not exists brief_desc text;

-- Members' babies and the baby age sections of the marketing filter; time_type D 天 M 月 Y 年, preg_type 1 孕期.
create table if not exists dbo.t_rm_vip_baby (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40),
    baby_birthday timestamp(3),
    baby_sex varchar(10)
);
create table if not exists dbo.t_vip_baby_section (
    section_id varchar(20) not null primary key,
    section_name varchar(60),
    section_start int,
    section_end int,
    time_type varchar(1),
    preg_type varchar(1)
);
-- The plan page selects the first section when it opens.
insert into dbo.t_vip_baby_section (section_id, section_name, section_start, section_end, time_type, preg_type) values
    ('01', '孕期', 0, 10, 'M', '1'),
    ('02', '0-1岁', 0, 12, 'M', '0'),
    ('03', '1-3岁', 1, 3, 'Y', '0'),
    ('04', '3-6岁', 3, 6, 'Y', '0')
on conflict (section_id) do nothing;

-- Menus of the plan and visit pages (their list pages are not in the first commit; the menu frame links the two
-- plans): their menu ids carry the grids' column settings and the marketing plan's edit right.
insert into dbo.t_sys_menu (menu_id, menu_name, menu_type, menu_code, net_flag) values
    ('8114', '会员累积买满赠', 'EDIT', '~/ProCode/Vip/VipCumalativeFullGiftSet.aspx', '0'),
    ('8115', '会员营销方案', 'EDIT', '~/ProCode/Vip/VipMarkPlanInfo.aspx', '0'),
    ('8203', '会员回访登记', 'EDIT', '~/ProCode/Visit/VisitDetail.aspx', '0')
on conflict (menu_id) do nothing;
