-- WeChat pages: the WeChat orders (Weixin/WOrderBillQuery.aspx, menu 4501, and the order detail
-- WOrderBillDetail.aspx), the members registered through WeChat (WVipInfo.aspx, 4503), the mall item pictures
-- (WItemPicInfo.aspx?item_no=), the mall settings (WShopSetting.aspx, 4504) and the Youzan shop (YZSystemSettingNew.aspx,
-- 4505): the tables and columns that WOrderBillDAL, WVipInfoDAL, WItemInfoDAL and RMVipTypeDAL.GetVipTypeById read and
-- write, and the system value that points the Youzan token address at this machine.

-- A WeChat order as the back office handles it (order_status: 0 未处理, 1 已处理, 2 已取消, 3 已完成).
alter table dbo.t_order_bill_weixin add column if not exists orderman text;            -- 下单人
alter table dbo.t_order_bill_weixin add column if not exists ordertel text;            -- 下单人电话
alter table dbo.t_order_bill_weixin add column if not exists send_address text;        -- 送货地址
alter table dbo.t_order_bill_weixin add column if not exists pay_type varchar(1);      -- 付款状态：0 未付款，1 已付款
alter table dbo.t_order_bill_weixin add column if not exists memo text;                -- 处理备注（取消原因）
alter table dbo.t_order_bill_weixin add column if not exists modify_oper text;         -- 处理人
alter table dbo.t_order_bill_weixin add column if not exists modify_date timestamp(3); -- 处理时间

-- The order's lines: quantity, the item's price and the amount paid for the line (its discount is the difference).
create table if not exists dbo.t_order_bill_weixin_detail (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    sheet_no varchar(40) not null,
    item_no varchar(40) not null,
    real_qty numeric(18,4) not null default 0,     -- 数量
    price numeric(18,4) not null default 0,        -- 原价
    sub_amt numeric(18,2) not null default 0,      -- 实付金额
    memo text
);
create index if not exists ix_t_order_bill_weixin_detail_sheet on dbo.t_order_bill_weixin_detail (sheet_no);

-- A member registered through WeChat, waiting for approval into the member file (deal_flag: 0 未审核, 1 已审核).
create table if not exists dbo.t_rm_vip_info_weixin (
    card_id varchar(40) not null primary key,
    vip_name text,
    vip_sex text,
    mobile text,
    birthday timestamp(3),
    oper_date timestamp(3),                        -- 注册时间
    deal_flag varchar(1) not null default '0',
    card_type text,                                -- 审核时给的会员类型
    deal_oper text,                                -- 审核人
    deal_date timestamp(3)                         -- 审核时间
);

-- The member type's use limit that an approved member's card takes (t_rm_vip_info.use_num), 0 for none.
alter table dbo.t_rm_vip_type add column if not exists limit_times int not null default 0;

-- The mall pictures of an item: addresses of uploaded pictures in the site.
create table if not exists dbo.t_bd_item_info_weixin (
    item_no varchar(40) not null primary key,
    big_pic text,                                  -- 大图
    small_pic text,                                -- 小图
    modify_date timestamp(3)
);

-- The Youzan open platform that the Youzan page asks for a token (its /oauth/token): the token route of the WeChat-side
-- stand-in of stubs/WeiXin (WEIXIN_PORT 8092).
insert into dbo.t_sys_system (sys_var_id, sys_var_value) values
    ('yz_open_domain', 'http://127.0.0.1:8092')
on conflict (sys_var_id) do nothing;

-- Buttons that RightModule switches off for an operator without the grant: the orders (4501) and the registrations (4503).
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('4501', '3', 'btnDelete,btnConfirm'),
    ('4501', '5', 'btnPrint,btnExport'),
    ('4503', '3', 'btnDelete'),
    ('4503', '5', 'btnPrint'),
    ('4503', '6', 'btnApprove')
on conflict (menu_id, grant_id) do nothing;
