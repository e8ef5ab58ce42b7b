-- Lookup controls and the operator log: the tables and columns that the
-- code+name lookup (UCCommonDAL), its popup and the operator log page (OperatorLog.aspx, menu E303) read and write.

-- The operator log table t_sys_operator_log is in 40_common.sql (PubClass.GetOperLog writes it).

-- Buttons of the operator log page that RightModule switches off for an operator without the grant:
-- 3 delete, 4 query, 5 export (print).
insert into dbo.t_sys_menu_btns (menu_id, grant_id, buttons) values
    ('E303', '3', 'btnDelect'),
    ('E303', '4', 'btnQuery'),
    ('E303', '5', 'btnPrint')
on conflict (menu_id, grant_id) do nothing;

-- Columns the lookup shows or filters by:
-- whether a branch sees the suppliers' names (CommonDAL.GetIsSupVisible, as BranchService reads it)
alter table dbo.t_bd_branch_info add column if not exists is_sup_visible varchar(1);
-- a role's name (roles: RoleInfo, SYS_Role)
-- a shop assistant's branch (Sales on the page that moves assistants between branches passes branch_no)
alter table dbo.t_rm_saleman add column if not exists branch_no varchar(20);
-- a member type's remark (member types: the lookup's fourth column)
alter table dbo.t_rm_vip_type add column if not exists memo text;
-- a member tag's name (MemberLabelInfo)
alter table dbo.t_bd_vip_tag add column if not exists tag_name text;
-- a stock-take batch's branch, date and remark (StockNo, as the stock-take application writes them)
alter table dbo.t_im_check_init add column if not exists branch_no varchar(20);
alter table dbo.t_im_check_init add column if not exists oper_date timestamp(3);
alter table dbo.t_im_check_init add column if not exists memo text;
