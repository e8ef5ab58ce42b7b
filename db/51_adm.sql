-- Administration: the tables and columns that the operator, role, password, online
-- operator, computer and notice pages and the business navigation read and write through their ISHOP4 members.

-- Operators (OperatorDetail: SYSOperatorDAL.Insert/Update/GetById): the columns beyond the EF model. Rates and
-- cashier discounts read back as numbers (the page converts them), the flags as "0"/"1", the grant strings as one
-- character per right (cashier_grant 50 POS rights, mobile_grant 8 mobile reports).
alter table dbo.t_sys_operator add column if not exists confirm_pw text;                       -- 二级密码（同 oper_pw 的存放格式）
alter table dbo.t_sys_operator add column if not exists last_time timestamp(3);                -- 最后修改时间
alter table dbo.t_sys_operator add column if not exists discount_rate numeric(18,4) default 1; -- 整单折扣
alter table dbo.t_sys_operator add column if not exists cashier_dct_one numeric(18,4) not null default 0; -- 单品折让
alter table dbo.t_sys_operator add column if not exists cashier_dct_all numeric(18,4) not null default 0; -- 整单折让
alter table dbo.t_sys_operator add column if not exists output_rate numeric(18,4) default 1;
alter table dbo.t_sys_operator add column if not exists oper_type varchar(20);
alter table dbo.t_sys_operator add column if not exists area_no varchar(20);                   -- 所属区域（t_bd_branch_area）
alter table dbo.t_sys_operator add column if not exists decision_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists mobile varchar(30);
alter table dbo.t_sys_operator add column if not exists openid varchar(100);
alter table dbo.t_sys_operator add column if not exists sopen_flag varchar(100);               -- 微营销扫码绑定的店铺标识
alter table dbo.t_sys_operator add column if not exists columnset_oper varchar(20);            -- 列设置来源操作员
alter table dbo.t_sys_operator add column if not exists sale_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists sale_id varchar(20);                   -- 关联营销员
alter table dbo.t_sys_operator add column if not exists cashier_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists cashier_grant varchar(50);
alter table dbo.t_sys_operator add column if not exists mobile_grant varchar(8);
alter table dbo.t_sys_operator add column if not exists audit_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists wxlongin_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists applongin_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists home_data_flag varchar(1);
alter table dbo.t_sys_operator add column if not exists member_salesperson varchar(1);

-- Roles (Role page, SYSRoleDAL): the branch kind a role is for (1 总部, 2 区域, 3 自营店, 4 加盟店, 5 商场专柜,
-- 6 配送中心, 7 加盟商总部; roles without one are head-office roles) and a remark.
alter table dbo.t_sys_role add column if not exists branch varchar(10) default '1';
alter table dbo.t_sys_role add column if not exists memo text;

-- Computers that ask to log in (macApproval, SYSMacDAL): name, the branch they are approved for and a remark; their
-- users in t_sys_operator_mac.
alter table dbo.t_sys_mac add column if not exists mac_name text;
alter table dbo.t_sys_mac add column if not exists branch_no varchar(20);
alter table dbo.t_sys_mac add column if not exists remark text;
alter table dbo.t_sys_operator_mac alter column flow_id set default nextval('dbo.identity_seq');

-- Online connections (OperatorStop, RptQueryDAL.GetOperOnLine/ForceLogout): one row per logged-in session.
alter table dbo.t_sys_connection alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_sys_connection add column if not exists oper_guid varchar(60);               -- 会话标识（GVar.OperGuid）
alter table dbo.t_sys_connection add column if not exists oper_id varchar(20);
alter table dbo.t_sys_connection add column if not exists branch_no varchar(20);
alter table dbo.t_sys_connection add column if not exists ip_addr varchar(60);                 -- 计算机
alter table dbo.t_sys_connection add column if not exists login_time timestamp(3);

-- Notices (PublicNotice, SystemJalvonorInput, SYSMailmsgInfoDAL): one row per receiving branch, read there or not.
alter table dbo.t_sys_mailmsg_info alter column flow_id set default nextval('dbo.identity_seq');
alter table dbo.t_sys_mailmsg_info add column if not exists oper_id varchar(20);               -- 发布人
alter table dbo.t_sys_mailmsg_info add column if not exists oper_date timestamp(3);            -- 发布时间
alter table dbo.t_sys_mailmsg_info add column if not exists jalvonor_from varchar(20);         -- 发布机构
alter table dbo.t_sys_mailmsg_info add column if not exists jalvonor_branch varchar(20);       -- 收件机构
alter table dbo.t_sys_mailmsg_info add column if not exists jalvonor_subject text;             -- 标题
alter table dbo.t_sys_mailmsg_info add column if not exists jalvonor_detail text;              -- 内容
alter table dbo.t_sys_mailmsg_info add column if not exists read_flag varchar(1) default '0';  -- 1 已读
alter table dbo.t_sys_mailmsg_info add column if not exists read_date timestamp(3);

-- Sub-menu groups of a module (BusinessNavigation, SYSMenuDAL.GetSubMenu): a group's menus are the menus whose id
-- starts with sub_id; its module is the 'MODU' menu of the same first character.
alter table dbo.t_sys_menu_sub add column if not exists sub_name varchar(60);
insert into dbo.t_sys_menu_sub (sub_id, sub_name) values
    ('E2', '系统设置'),
    ('E3', '操作员与权限'),
    ('E4', '公告与其他')
on conflict (sub_id) do nothing;

-- The version of this database, as the About page shows it.
insert into dbo.t_sys_system (sys_var_id, sys_var_value) values ('DataBase_Version', '1.0')
on conflict (sys_var_id) do nothing;

-- Buttons that RightModule switches off for an operator without the grant (1 add, 2 edit, 3 delete, 4 query,
-- 5 export/print, 6 approve): operators (E301), roles (E302), computers (E305), notices (E401).
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('E301', '1', 'btnInsert,btnCopy'),
    ('E301', '2', 'btnModify,btnGrintCoty,btnColomnSetCopy'),
    ('E301', '3', 'btnDelete'),
    ('E301', '4', 'btnQuery'),
    ('E301', '5', 'btnPrint'),
    ('E302', '1', 'btnInsert'),
    ('E302', '2', 'btnModify,btnCopy,btnGrintCoty,btnSaves'),
    ('E302', '3', 'btnDelete'),
    ('E305', '2', 'btnSave,btnAddUser,btnRemove'),
    ('E305', '3', 'btnDel'),
    ('E305', '4', 'btnQuery'),
    ('E305', '6', 'btnPass,btnStop'),
    ('E401', '1', 'btnInsert'),
    ('E401', '3', 'btnDelete'),
    ('E401', '4', 'btnQuery')
on conflict (menu_id, grant_id) do nothing;
