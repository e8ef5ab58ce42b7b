-- Module settings tabs (issue 13): the tables and rows that the settings pages of part 007 read and write beside
-- the system values in t_sys_system.

-- PubClass.GetOperLog writes one row per setting that a page saves (operator, login branch, time, page, text,
-- operation type, value, table).
create table if not exists dbo.t_sys_operator_log (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    oper_id varchar(20),                           -- 操作员
    branch_no varchar(20),                         -- 登录机构
    oper_date timestamp(3),                        -- 操作时间
    oper_module varchar(100),                      -- 模块或标题
    oper_memo text,                                -- 日志内容
    oper_type varchar(20),                         -- 操作类型：A 新增 U 修改 D 删除
    oper_value text,                               -- 操作对象：编码、单号或设定值
    table_name varchar(60)                         -- 所改的表
);

-- The member settings page (VipSetting) names the member properties V1..V9, V0 and the special dates d1..d3 through
-- BDBaseCodeBll.UpdateCodeType, which updates these code types; RMVipInfoDAL.GetProName reads them back.
insert into dbo.t_bd_base_code_type (type_no, type_name, use_flag) values
    ('V1', '', '0'), ('V2', '', '0'), ('V3', '', '0'), ('V4', '', '0'), ('V5', '', '0'),
    ('V6', '', '0'), ('V7', '', '0'), ('V8', '', '0'), ('V9', '', '0'), ('V0', '', '0'),
    ('D1', '', '0'), ('D2', '', '0'), ('D3', '', '0')
on conflict (type_no) do nothing;
