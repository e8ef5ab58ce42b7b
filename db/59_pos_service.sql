-- POS service (PosService.asmx, both halves): the tables and columns its BLL/DAL read and write.

-- members: the columns only the POS service uses (the stored-value balance residual_amt, points now_acc_num, password pass,
-- validity vip_end_date and the card type's saving_flag are the member pages' columns, db/60_members.sql; the salesman
-- sale_id is in db/63_certificates_ledger.sql)
alter table dbo.t_rm_vip_info add column if not exists vip_sex text;
alter table dbo.t_rm_vip_info add column if not exists birthday timestamp(3);
alter table dbo.t_rm_vip_info add column if not exists consume_amt numeric(18,2) default 0;    -- 累计消费
alter table dbo.t_rm_vip_info add column if not exists gwq_amt numeric(18,2) default 0;        -- 购物券（礼金券）余额
alter table dbo.t_rm_vip_info add column if not exists rebate_amt numeric(18,2) default 0;     -- 返利余额
alter table dbo.t_rm_vip_info add column if not exists wx_face_id text;
alter table dbo.t_rm_vip_info add column if not exists ali_face_id text;

alter table dbo.t_rm_vip_type add column if not exists discount numeric(8,4) default 1;
alter table dbo.t_rm_vip_type add column if not exists acc_rate numeric(8,4) default 1;
alter table dbo.t_rm_vip_type add column if not exists branch_no text;                        -- 按地区管理时限用的门店，空为不限
alter table dbo.t_rm_vip_type add column if not exists use_flag varchar(1) default '1';

create table if not exists dbo.t_rm_vip_type_cls (
    type_id varchar(20) not null,
    item_clsno varchar(20) not null,
    discount numeric(8,4),
    primary key (type_id, item_clsno)
);

create table if not exists dbo.t_rm_vip_health (
    card_id varchar(40) not null,
    health_type varchar(20) not null,
    health_memo text,
    oper_date timestamp(3),
    primary key (card_id, health_type)
);

-- stored-value flow, amount in save_amt (db/60_members.sql) (oper_type: CZ 充值, FC 反充值, P 扣款, R 退货退回, C 小额兑现, X/Y 存取扣款/作废,
-- GS/GP 购物券送/付, F 返利支付; spec_flag '1' marks a special stored value's rows)
alter table dbo.t_rm_vip_savelist alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_vip_savelist add column if not exists card_id text;
alter table dbo.t_rm_vip_savelist add column if not exists card_no text;
alter table dbo.t_rm_vip_savelist add column if not exists branch_no text;
alter table dbo.t_rm_vip_savelist add column if not exists flow_no text;
alter table dbo.t_rm_vip_savelist add column if not exists oper_type varchar(2);
alter table dbo.t_rm_vip_savelist add column if not exists send_amt numeric(18,2);
alter table dbo.t_rm_vip_savelist add column if not exists pay_amt numeric(18,2);
alter table dbo.t_rm_vip_savelist add column if not exists pay_way text;
alter table dbo.t_rm_vip_savelist add column if not exists remain_amt numeric(18,2);
alter table dbo.t_rm_vip_savelist add column if not exists oper_id text;
alter table dbo.t_rm_vip_savelist add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vip_savelist add column if not exists memo text;

-- points flow
alter table dbo.t_rm_vip_acclist alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_vip_acclist add column if not exists card_id text;
alter table dbo.t_rm_vip_acclist add column if not exists card_no text;
alter table dbo.t_rm_vip_acclist add column if not exists branch_no text;
alter table dbo.t_rm_vip_acclist add column if not exists flow_no text;
alter table dbo.t_rm_vip_acclist add column if not exists oper_type varchar(2);
alter table dbo.t_rm_vip_acclist add column if not exists acc_num numeric(18,2);
alter table dbo.t_rm_vip_acclist add column if not exists remain_acc numeric(18,2);
alter table dbo.t_rm_vip_acclist add column if not exists oper_id text;
alter table dbo.t_rm_vip_acclist add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_vip_acclist add column if not exists memo text;

-- member deposits (luggage, prepaid goods)
alter table dbo.t_rm_tend_vip_info alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_tend_vip_info add column if not exists card_id text;
alter table dbo.t_rm_tend_vip_info add column if not exists card_no text;
alter table dbo.t_rm_tend_vip_info add column if not exists branch_no text;
alter table dbo.t_rm_tend_vip_info add column if not exists flow_no text;
alter table dbo.t_rm_tend_vip_info add column if not exists item_no text;
alter table dbo.t_rm_tend_vip_info add column if not exists sale_qnty numeric(16,4);
alter table dbo.t_rm_tend_vip_info add column if not exists remain_qnty numeric(16,4);
alter table dbo.t_rm_tend_vip_info add column if not exists pay_amt numeric(18,2);
alter table dbo.t_rm_tend_vip_info add column if not exists oper_id text;
alter table dbo.t_rm_tend_vip_info add column if not exists oper_date timestamp(3);
alter table dbo.t_rm_tend_vip_info add column if not exists status varchar(1) default '0';
alter table dbo.t_rm_tend_vip_info add column if not exists rdm_no text;

create table if not exists dbo.t_rm_vip_change_pay (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40), pay_way varchar(10), pay_amt numeric(18,2), oper_date timestamp(3)
);

-- sales and payments
alter table dbo.t_rm_payflow add column if not exists pay_flow_no text;   -- 聚合支付流水号
alter table dbo.t_rm_saleflow add column if not exists pdj_flag varchar(1) default '0';
alter table dbo.t_im_item_sn add column if not exists item_no text;
alter table dbo.t_im_item_sn add column if not exists item_sn text;
alter table dbo.t_im_item_sn add column if not exists sale_flag varchar(1) default '0';
alter table dbo.t_im_item_sn add column if not exists flow_no text;

create table if not exists dbo.t_pos_price_change (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    branch_no varchar(20), item_no varchar(40), old_price numeric(16,4), new_price numeric(16,4),
    oper_id varchar(20), computer_name text, oper_date timestamp(3)
);

create table if not exists dbo.t_pos_online_branch (
    business_type varchar(10) not null,
    branch_no varchar(20) not null,
    online_branch_no varchar(40),
    primary key (business_type, branch_no)
);

create table if not exists dbo.t_rm_pos_account (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    branch_no varchar(20), pos_id varchar(20), oper_id varchar(20), start_date timestamp(3), end_date timestamp(3),
    sale_amt numeric(18,2), cash_amt numeric(18,2), real_amt numeric(18,2), bill_count int, memo text, oper_date timestamp(3)
);

create table if not exists dbo.t_rm_fjy_flow (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    flow_no varchar(40), branch_no varchar(20), fjy_type varchar(10), pay_way varchar(10), amount numeric(18,2),
    oper_id varchar(20), oper_date timestamp(3), memo text
);

-- deposits (定金) and full-payment reservations
create table if not exists dbo.t_rm_salespe_info (
    sheet_no varchar(40) not null primary key,
    branch_no varchar(20), flow_no varchar(40), card_id varchar(40), card_no varchar(40), cust_name text, cust_tel text,
    deposit_amt numeric(18,2), total_amt numeric(18,2), state varchar(2), pay_no varchar(40), pay_amount numeric(18,2),
    oper_id varchar(20), oper_date timestamp(3), settle_oper varchar(20), settle_date timestamp(3), memo text
);
create table if not exists dbo.t_rm_cus_order (
    flow_no varchar(40) not null primary key,
    branch_no varchar(20), card_id varchar(40), cust_name text, cust_tel text, order_amt numeric(18,2), pay_amt numeric(18,2),
    status varchar(1) default '0', out_date timestamp(3), out_flow_no varchar(40), oper_id varchar(20), oper_date timestamp(3), memo text
);
create table if not exists dbo.t_rm_cus_order_detail (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    flow_no varchar(40), item_no varchar(40), sale_qnty numeric(16,4), sale_price numeric(16,4), sale_money numeric(18,2)
);

-- gift certificates, certificate bags, plus cards
alter table dbo.t_rm_gift_certificate add column if not exists pay_oper varchar(20);
alter table dbo.t_rm_gift_certificate add column if not exists use_card_id varchar(40);
create table if not exists dbo.t_rm_giftcert_limit_item (
    cert_code varchar(40) not null,
    item_no varchar(40) not null,
    limit_type varchar(1),
    branch_no varchar(20),
    primary key (cert_code, item_no)
);
alter table dbo.t_vip_certbags_flow alter column flow_id set default nextval('dbo.identity_seq')::text;
create table if not exists dbo.t_rm_vip_plus_buy (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40), plus_no varchar(40), flow_no varchar(40), branch_no varchar(20), sale_price numeric(18,2),
    start_date timestamp(3), end_date timestamp(3), status varchar(1) default '0', oper_id varchar(20), sale_man varchar(20), oper_date timestamp(3)
);

-- online (CH) orders, key-account deliveries (CS)
create table if not exists dbo.t_rm_ch_order (
    sheet_no varchar(40) not null primary key,
    branch_no varchar(20), take_branch_no varchar(20), business_type varchar(10), card_id varchar(40), cust_name text, cust_tel text,
    cust_addr text, order_amt numeric(18,2), order_state varchar(2) default '0', back_reason text, ret_apply_state varchar(2),
    cur_flow_id varchar(40), modify_oper varchar(20), modify_date timestamp(3), oper_date timestamp(3)
);
create table if not exists dbo.t_rm_ch_order_detail (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    sheet_no varchar(40), item_no varchar(40), sale_qnty numeric(16,4), sale_price numeric(16,4), sale_money numeric(18,2)
);
create table if not exists dbo.t_rm_salecust_send (
    sheet_no varchar(40) not null primary key,
    branch_no varchar(20), flow_no varchar(40), cust_name text, cust_tel text, cust_addr text, send_date timestamp(3),
    pay_flag varchar(1) default '0', status varchar(1) default '0', oper_id varchar(20), oper_date timestamp(3), memo text
);

-- points exchange flow (the gifts are t_rm_vip_good, db/61_member_rules.sql)
create table if not exists dbo.t_rm_vip_good_flow (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    card_id varchar(40), branch_no varchar(20), item_no varchar(40), item_qty numeric(16,4), acc_num numeric(18,2),
    oper_id varchar(20), oper_date timestamp(3)
);

-- sheets the POS saves (stock count batches, count sheets)
alter table dbo.t_im_check_init add column if not exists branch_no text;
alter table dbo.t_im_check_init add column if not exists oper_range text;
alter table dbo.t_im_check_init add column if not exists check_cls text;
alter table dbo.t_im_check_init add column if not exists approve_flag varchar(1) default '0';
alter table dbo.t_im_check_init add column if not exists oper_date timestamp(3);
alter table dbo.t_im_check_master add column if not exists check_no text;
alter table dbo.t_im_check_master add column if not exists oper_range text;
alter table dbo.t_im_check_master add column if not exists check_cls text;
alter table dbo.t_im_check_detail add column if not exists item_barcode text;
alter table dbo.t_im_check_detail add column if not exists real_qty numeric(16,4);
alter table dbo.t_im_check_detail add column if not exists stock_qty numeric(16,4);
alter table dbo.t_im_check_detail add column if not exists sub_amt numeric(18,2);
