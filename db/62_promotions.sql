-- Promotions: the promotion plan list (PromotionProject.aspx, menu 3301), the promotion wizard
-- (PromotionGuide.aspx) and the copy of a branch's promotions to other branches (PromotionBranchSelected.aspx): the
-- tables and columns that RMPlanMasterDAL, RMPlanDetailDAL and RMGiftCertificateDAL read and write.

-- A plan's header (RMPlanMasterDAL.Save/GetMaster/GetList; the model t_rm_plan_master).
alter table dbo.t_rm_plan_master add column if not exists plan_name varchar(100);           -- 方案名称
alter table dbo.t_rm_plan_master add column if not exists plan_memo text;                   -- 备注
alter table dbo.t_rm_plan_master add column if not exists rule_no varchar(10);              -- 促销规则 DD、PS …
alter table dbo.t_rm_plan_master add column if not exists range_flag varchar(10);           -- 范围 A、B、C、I、W、O
alter table dbo.t_rm_plan_master add column if not exists begin_date timestamp(3);          -- 开始日期与时间
alter table dbo.t_rm_plan_master add column if not exists end_date timestamp(3);            -- 结束日期与时间
alter table dbo.t_rm_plan_master add column if not exists week varchar(7);                  -- 星期一至日，'1'/'0'
alter table dbo.t_rm_plan_master add column if not exists vip_type varchar(20);             -- ALL、Y、N 或会员类型
alter table dbo.t_rm_plan_master add column if not exists year_no varchar(10);              -- 年份
alter table dbo.t_rm_plan_master add column if not exists season_id varchar(20);            -- 季节
alter table dbo.t_rm_plan_master add column if not exists price_option int;                 -- 0 零售价，1 吊牌价
alter table dbo.t_rm_plan_master add column if not exists is_subcode_special_price boolean; -- 按子码设特价
alter table dbo.t_rm_plan_master add column if not exists approve_flag varchar(1) default '0'; -- 0 未审核 1 已审核 2 已终止
alter table dbo.t_rm_plan_master add column if not exists oper_date timestamp(3);           -- 操作日期
alter table dbo.t_rm_plan_master add column if not exists oper_man varchar(20);             -- 操作员
alter table dbo.t_rm_plan_master add column if not exists oper_name varchar(60);            -- 操作员名称
alter table dbo.t_rm_plan_master add column if not exists oper_branch varchar(20);          -- 建立方案的机构
alter table dbo.t_rm_plan_master add column if not exists confirm_man varchar(20);          -- 审核人
alter table dbo.t_rm_plan_master add column if not exists confirm_date timestamp(3);        -- 审核日期
alter table dbo.t_rm_plan_master add column if not exists stop_man varchar(20);             -- 终止人
alter table dbo.t_rm_plan_master add column if not exists stop_date timestamp(3);           -- 终止日期
alter table dbo.t_rm_plan_master add column if not exists sum_day varchar(10);              -- 累计天数（延期时累加）

-- The branches a plan applies to, one row each (the model's branch_list, '|' separated).
alter table dbo.t_rm_plan_branch alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_rm_plan_branch add column if not exists plan_no varchar(40);
alter table dbo.t_rm_plan_branch add column if not exists branch_no varchar(20);
create index if not exists ix_t_rm_plan_branch_plan on dbo.t_rm_plan_branch (plan_no);

-- A plan's rule parameters as the wizard writes them: per detail row (row_id) ITEMn/CLSn/BRANDn, T1/T2, R1, L1/L2,
-- Gn; gifts as BARCODEn/Rn and gift certificates as Rn/Nn. flow_id keeps the order in which they were written.
create table if not exists dbo.t_rm_plan_detail (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    plan_no varchar(40) not null,                  -- 方案编号
    row_id int not null default 0,                 -- 明细行
    rule_para varchar(40),                         -- 参数名
    rule_val varchar(100)                          -- 参数值
);
create index if not exists ix_t_rm_plan_detail_plan on dbo.t_rm_plan_detail (plan_no);
-- The POS downloads the rule parameters with the plans (DownloadService GetZipPromotionInfo): they carry the change stamp
-- that db/58_pos.sql gives the other promotion tables, and a deleted row is recorded in t_pos_cm_data.
alter table dbo.t_rm_plan_detail add column if not exists ts bigint;
alter table dbo.t_rm_plan_detail add column if not exists ts_date timestamp(3);
update dbo.t_rm_plan_detail set ts = nextval('dbo.pos_ts_seq'), ts_date = clock_timestamp() where ts is null;
drop trigger if exists t_rm_plan_detail_pos_stamp on dbo.t_rm_plan_detail;
create trigger t_rm_plan_detail_pos_stamp before insert or update or delete on dbo.t_rm_plan_detail
    for each row execute function dbo.pos_stamp();

-- Gift certificates that a plan gives (RMGiftCertificateDAL): a certificate type's send status ('0' stopped) and the
-- branches that may issue it.
alter table dbo.t_rm_giftcert_baseinfo add column if not exists send_status varchar(1);
alter table dbo.t_rm_giftcert_sendbranch add column if not exists cert_code varchar(40);
alter table dbo.t_rm_giftcert_sendbranch add column if not exists branch_no varchar(20);

-- Buttons of the promotion plan list that RightModule switches off for an operator without the grant:
-- 1 add (new, copy), 3 delete, 4 query, 5 export (print), 6 approve (approve, stop).
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('3301', '1', 'btnInsert,btnCopy'),
    ('3301', '3', 'btnDelete'),
    ('3301', '4', 'btnQuery'),
    ('3301', '5', 'btnPrint'),
    ('3301', '6', 'btnApprove,btnStop')
on conflict (menu_id, grant_id) do nothing;
