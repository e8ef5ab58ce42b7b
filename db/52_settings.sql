-- System settings, payment and POS setup, mobile publishing, command center: the tables and columns that
-- these settings pages of part 007 read and write beside the system values in t_sys_system.

-- Company information (CompanyInfo, SYSCustomerBll): one row per branch.
alter table dbo.t_sys_customer add column if not exists name text;
alter table dbo.t_sys_customer add column if not exists man text;
alter table dbo.t_sys_customer add column if not exists zip text;
alter table dbo.t_sys_customer add column if not exists tel text;
alter table dbo.t_sys_customer add column if not exists fax text;
alter table dbo.t_sys_customer add column if not exists address text;
alter table dbo.t_sys_customer add column if not exists email text;
alter table dbo.t_sys_customer add column if not exists acct_no text;
alter table dbo.t_sys_customer add column if not exists acct_back text;
alter table dbo.t_sys_customer add column if not exists tax_no text;
alter table dbo.t_sys_customer add column if not exists acct_name text;

-- The Alipay account of each branch (BranchZfb, BDBranchInfoBll.GetBranchZnoList / updateBranchZno).
alter table dbo.t_bd_branch_info add column if not exists branch_zno text;

-- Messages that the mobile payment settings changed (JalviNoPayApply, CommonBLL.InsertMobilePayMess).
create table if not exists dbo.t_sys_mobile_pay_mess (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    mess_memo text,
    oper_date timestamp(3)
);

-- Special registration information of the add-on functions (Increment, SYSOperatorBll.SaveRegInfo).
create table if not exists dbo.t_sys_special_reg (
    lock_key varchar(100) not null,
    db_name varchar(100) not null,
    func_id varchar(20) not null,
    reg_info text,
    oper_date timestamp(3),
    primary key (lock_key, db_name, func_id)
);

-- The NorvoPay payment application (JalviNoPayApply) asks the application service at this address: here the stand-in
-- stubs/WeiXin, which start.sh runs on WEIXIN_PORT (8092) and which does not approve the application.
insert into dbo.t_sys_system (sys_var_id, sys_var_value) values
    ('spayapply_domain', 'http://127.0.0.1:8092')
on conflict (sys_var_id) do nothing;
