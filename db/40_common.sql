-- Shared page parts: the tables and columns that the shared helpers of part 007 read and write.

-- PubClass.GetOperLog writes one row per logged operation; the operator log page (OperatorLog.aspx, menu E303)
-- lists and deletes them by flow_id.
create table if not exists dbo.t_sys_operator_log (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    oper_id varchar(20),                           -- 操作员
    branch_no varchar(20),                         -- 登录机构
    oper_date timestamp(3),                        -- 操作时间
    oper_module varchar(100),                      -- 模块或标题
    oper_memo text,                                -- 日志内容
    oper_type varchar(20),                         -- 操作类型：A 新增 U 修改 D 删除…
    oper_value text,                               -- 操作对象：编码、单号或设定值
    table_name varchar(60)                         -- 所改的表
);
create index if not exists ix_t_sys_operator_log_date on dbo.t_sys_operator_log (oper_date);

-- PubClass.GetBaseName reads a role's name (the role pages name it role_name).
alter table dbo.t_sys_role add column if not exists role_name varchar(60);
