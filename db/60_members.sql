-- Members and stored value: the tables and columns that the member list, the card
-- operations, the card change, the stored-value top-up and refund, the recharge bonus rules and the SMS page read and
-- write through RMVipInfoBll, RMVipTypeBll, RMVipSaveSetBll, RMGiftCertificateBll, MSMessFlowBll and SheetManageBLL.

-- The member card: contact, balance (residual_amt holds RMVipInfoBll.Encrypt of the amount), points, validity.
alter table dbo.t_rm_vip_info add column if not exists vip_tel text;                 -- 联系电话
alter table dbo.t_rm_vip_info add column if not exists id_card text;                 -- 身份证号
alter table dbo.t_rm_vip_info add column if not exists residual_amt text;            -- 储值余额（编码后）
alter table dbo.t_rm_vip_info add column if not exists save_amt numeric(18,2) not null default 0;    -- 累计储值
alter table dbo.t_rm_vip_info add column if not exists acc_num numeric(18,2) not null default 0;     -- 累计积分
alter table dbo.t_rm_vip_info add column if not exists now_acc_num numeric(18,2) not null default 0; -- 当前积分（acc_num - dec_num）
alter table dbo.t_rm_vip_info add column if not exists dec_num numeric(18,2) not null default 0;     -- 已扣积分
alter table dbo.t_rm_vip_info add column if not exists use_num numeric(18,2);        -- 限用次数，空为不限
alter table dbo.t_rm_vip_info add column if not exists pass text;                    -- 卡密码
alter table dbo.t_rm_vip_info add column if not exists memo text;
alter table dbo.t_rm_vip_info add column if not exists oper_id text;                 -- 最后操作员
alter table dbo.t_rm_vip_info add column if not exists vip_start_date timestamp(3);  -- 会员有效期
alter table dbo.t_rm_vip_info add column if not exists vip_end_date timestamp(3);
alter table dbo.t_rm_vip_info add column if not exists sav_start_date timestamp(3);  -- 储值有效期
alter table dbo.t_rm_vip_info add column if not exists sav_end_date timestamp(3);

-- The card type: a stored-value card (saving_flag '1') and whether it earns points (acc_flag '1').
alter table dbo.t_rm_vip_type add column if not exists saving_flag varchar(1) not null default '0';
alter table dbo.t_rm_vip_type add column if not exists acc_flag varchar(1) not null default '0';

-- Stored-value flow: one row per top-up (CZ), reversal (FC), balance returned with the card (TK) and balance moved by
-- a card change (HK); save_amt is signed, send_amt the bonus credited, pay_amt the money taken (negative when paid
-- back). A reversal names the top-up it reverses in ref_flow_no; spec_flag '1' marks a special-purpose stored value (the
-- POS's payments from one name its t_rm_vip_specsav flow_id in ref_flow_no). The POS writes its top-ups and reversals as CZ and FC too.
alter table dbo.t_rm_vip_savelist alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_vip_savelist add column if not exists flow_no varchar(40);        -- 单号（PT…）
alter table dbo.t_rm_vip_savelist add column if not exists card_id varchar(40);
alter table dbo.t_rm_vip_savelist add column if not exists oper_type varchar(2);       -- CZ 充值 FC 反充值 TK 退卡 HK 换卡
alter table dbo.t_rm_vip_savelist add column if not exists save_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_savelist add column if not exists send_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_savelist add column if not exists send_cnt int not null default 1;
alter table dbo.t_rm_vip_savelist add column if not exists pay_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_savelist add column if not exists pay_way varchar(10);
alter table dbo.t_rm_vip_savelist add column if not exists trade_no varchar(64);       -- 移动支付交易号
alter table dbo.t_rm_vip_savelist add column if not exists ref_flow_no varchar(40);    -- 反充值所冲的充值单号（专项扣款：专项储值流水ID）
alter table dbo.t_rm_vip_savelist add column if not exists spec_flag varchar(1) not null default '0';
alter table dbo.t_rm_vip_savelist add column if not exists branch_no varchar(20);
alter table dbo.t_rm_vip_savelist add column if not exists sale_id varchar(20);        -- 营业员
alter table dbo.t_rm_vip_savelist add column if not exists oper_id varchar(20);
alter table dbo.t_rm_vip_savelist add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vip_savelist add column if not exists memo text;
create index if not exists ix_t_rm_vip_savelist_card on dbo.t_rm_vip_savelist (card_id);

-- Card account movements: status operations (GS loss, HF restore, TK return, ZF void, HK change) and points (JF).
alter table dbo.t_rm_vip_acclist alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_vip_acclist add column if not exists flow_no varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists card_id varchar(40);
alter table dbo.t_rm_vip_acclist add column if not exists oper_type varchar(2);
alter table dbo.t_rm_vip_acclist add column if not exists card_status varchar(1);     -- 操作后的卡状态
alter table dbo.t_rm_vip_acclist add column if not exists acc_num numeric(18,2) not null default 0;  -- 积分增减
alter table dbo.t_rm_vip_acclist add column if not exists branch_no varchar(20);
alter table dbo.t_rm_vip_acclist add column if not exists oper_id varchar(20);
alter table dbo.t_rm_vip_acclist add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vip_acclist add column if not exists memo text;
create index if not exists ix_t_rm_vip_acclist_card on dbo.t_rm_vip_acclist (card_id);

-- Special-purpose stored value: a top-up (value_type 0) or bonus (1) usable only on the classes, brands, items or
-- count plans in check_items; residual_amt is what is left of it.
create table if not exists dbo.t_rm_vip_specsav (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    flow_no varchar(40),                           -- 充值单号
    card_id varchar(40),
    value_type varchar(1),                         -- 0 充值 1 赠送
    check_flag varchar(1),                         -- C 类别 B 品牌 I 商品 J 计次
    check_items varchar(255),
    acc_num numeric(18,2) not null default 0,      -- 金额
    real_num numeric(18,2) not null default 0,     -- 实收
    residual_amt numeric(18,2) not null default 0, -- 余额
    start_date timestamp(3),
    end_date timestamp(3),
    branch_no varchar(20),
    oper_id varchar(20),
    oper_date timestamp(3),
    memo text
);

-- Recharge bonus rules (VipRechargePresent): amount range, period, bonus amount, points, coupons or a coupon bag.
alter table dbo.t_rm_vip_saveset add column if not exists branch_no varchar(20);      -- ALL 为全部机构
alter table dbo.t_rm_vip_saveset add column if not exists start_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_saveset add column if not exists end_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_saveset add column if not exists begin_date timestamp(3);
alter table dbo.t_rm_vip_saveset add column if not exists end_date timestamp(3);
alter table dbo.t_rm_vip_saveset add column if not exists send_amt numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_saveset add column if not exists send_acc numeric(18,2) not null default 0;
alter table dbo.t_rm_vip_saveset add column if not exists send_cnt int not null default 1;
alter table dbo.t_rm_vip_saveset add column if not exists card_type varchar(10);
alter table dbo.t_rm_vip_saveset add column if not exists memo text;
alter table dbo.t_rm_vip_saveset add column if not exists cert_type varchar(1);        -- 0 送券 1 送券包
alter table dbo.t_rm_vip_saveset add column if not exists send_cert_code varchar(40);
alter table dbo.t_rm_vip_saveset add column if not exists send_cert_perqty int not null default 0;
alter table dbo.t_rm_vip_saveset add column if not exists send_cert_cnt int not null default 1;
alter table dbo.t_rm_vip_saveset add column if not exists certbags_id varchar(40);
alter table dbo.t_rm_vip_saveset add column if not exists certbags_sale_num int not null default 1;

-- A branch's stored-value grant: the amount it may top up per period (y year, s quarter, m month).
alter table dbo.t_sys_saving_grant add column if not exists grant_amt numeric(18,2) not null default 0;
alter table dbo.t_sys_saving_grant add column if not exists grant_type varchar(1);

-- Coupons given by a top-up carry the top-up's number.
alter table dbo.t_rm_gift_certificate add column if not exists send_flow_no varchar(40);

-- Count-card plans: their names, which a special-purpose stored value of type J lists; their branches are ALL or a
-- comma list of branches (db/61_member_rules.sql).
alter table dbo.t_rm_vip_storedinfo add column if not exists server_name text;
alter table dbo.t_rm_vip_storedinfo add column if not exists branch_no text;

-- Goods a member left in deposit (written at the POS); a card with goods still deposited is neither returned nor voided.
create table if not exists dbo.t_rm_vip_luggage (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_no varchar(40),
    item_no varchar(40),
    qty numeric(16,4) not null default 0,
    take_flag varchar(1) not null default '0',     -- 1 已取货
    branch_no varchar(20),
    oper_date timestamp(3)
);

-- A branch's receipt printer (the receipts of top-ups and reversals): print_type 1 thermal, 2 printer style.
create table if not exists dbo.t_pos_print_set (
    branch_no varchar(20) not null primary key,
    print_type varchar(1),
    com_no varchar(20),
    remote_printer text,
    cutpaper_order text
);

-- The SMS log: one row per message sent (region 1) or queued for the sending tool (region 0).
alter table dbo.t_ms_mess_flow alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_ms_mess_flow add column if not exists memo text;          -- 主题
alter table dbo.t_ms_mess_flow add column if not exists mess text;          -- 内容（含签名）
alter table dbo.t_ms_mess_flow add column if not exists mobile varchar(20);
alter table dbo.t_ms_mess_flow add column if not exists send_date timestamp(3);
alter table dbo.t_ms_mess_flow add column if not exists oper_date timestamp(3);
alter table dbo.t_ms_mess_flow add column if not exists oper_id varchar(20);
alter table dbo.t_ms_mess_flow add column if not exists region varchar(1);

-- Payment methods of the top-up and refund pages (front-of-shop methods, pay_flag 0); the pages choose RMB first.
insert into dbo.t_bd_payment_info (pay_way, pay_flag, pay_name, rate) values
    ('RMB', '0', '人民币', 1),
    ('CRD', '0', '银行卡', 1),
    ('ZFB', '0', '支付宝', 1),
    ('WXF', '0', '微信支付', 1),
    ('SPY', '0', '聚合支付', 1)
on conflict (pay_way, pay_flag) do nothing;

-- The SMS provider (ProCode/Sms/SendOne.aspx): its kind, account, signature and address. The address points at the
-- provider stand-in of stubs/WeiXin (route /sms, WEIXIN_PORT 8092).
insert into dbo.t_sys_system (sys_var_id, sys_var_value) values
    ('mess_supplier', '久宁短信'),
    ('link_net_user', 'ESHOP5'),
    ('link_net_pass', 'eshop5'),
    ('link_net_messname', '会员中心'),
    ('link_net_id', ''),
    ('link_net_ref', 'http://127.0.0.1:8092/sms/send?')
on conflict (sys_var_id) do nothing;

-- Buttons that RightModule switches off for an operator without the grant: the member list (8101) and the recharge
-- bonus rules (8110).
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('8101', '1', 'btnInsert'),
    ('8101', '2', 'btnModify'),
    ('8101', '3', 'btnDelete'),
    ('8101', '5', 'btnPrint,btnExport'),
    ('8110', '1', 'btnInsert'),
    ('8110', '2', 'btnModify'),
    ('8110', '3', 'btnDelete')
on conflict (menu_id, grant_id) do nothing;
