-- Module settings tabs (issue 13): the tables and rows that the settings pages of part 007 read and write beside
-- the system values in t_sys_system.

-- The member settings page (VipSetting) names the member properties V1..V9, V0 and the special dates d1..d3 through
-- BDBaseCodeBll.UpdateCodeType, which updates these code types; RMVipInfoDAL.GetProName reads them back.
insert into dbo.t_bd_base_code_type (type_no, type_name, use_flag) values
    ('V1', '', '0'), ('V2', '', '0'), ('V3', '', '0'), ('V4', '', '0'), ('V5', '', '0'),
    ('V6', '', '0'), ('V7', '', '0'), ('V8', '', '0'), ('V9', '', '0'), ('V0', '', '0'),
    ('D1', '', '0'), ('D2', '', '0'), ('D3', '', '0')
on conflict (type_no) do nothing;
