-- POS clients: the POS print setting (PosPrintSet.aspx, menu 6105), the POS master-data
-- download (DownloadService.asmx), the upload of sales, logs and accounts (UploadService.asmx) and the IC-card terminals
-- (ICService.asmx): the tables and columns that PosPrintSetDAL, DownloadDAL and PosServiceDAL read and write.

-- The POS print port of a branch (PosPrintSetDAL; print_id is the branch number).
alter table dbo.t_sys_posprint_info add column if not exists branch_no varchar(20);
alter table dbo.t_sys_posprint_info add column if not exists print_type varchar(1);         -- 1 Windows 打印机，2 端口打印
alter table dbo.t_sys_posprint_info add column if not exists com_no varchar(20);            -- 打印端口 COM1、LPT1 …
alter table dbo.t_sys_posprint_info add column if not exists remote_printer text;           -- 远程打印机
alter table dbo.t_sys_posprint_info add column if not exists cutpaper_order text;           -- 切纸指令：逗号分隔的字符码
alter table dbo.t_sys_posprint_info add column if not exists oper_date timestamp(3);

-- POS terminals of a branch (GetZipPosInfo).
create table if not exists dbo.t_sys_pos_status (
    branch_no varchar(20) not null,
    pos_id varchar(20) not null,
    pos_name varchar(60),
    pos_status varchar(1) default '1',                       -- 1 启用 0 停用
    primary key (branch_no, pos_id)
);

-- Kitchen printers of items (GetZipItemKitchenPrintInfo).
create table if not exists dbo.t_pos_kitchen_print (
    branch_no varchar(20) not null,
    item_no varchar(40) not null,
    printer_name varchar(100),
    primary key (branch_no, item_no)
);

-- Double-screen advertising files (GetBFNameInfo, GetComnoInfo): adver_content is a file under DoubleScreenFiles/.
create table if not exists dbo.t_pos_adver (
    com_no numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    adver_type varchar(10),
    adver_content text,
    branch_no varchar(20)                                     -- 空为所有门店
);

-- Change stamps of the master data the POS downloads: every insert or update takes the next ts (and ts_date);
-- a POS keeps the highest ts it has as its break point and asks for the rows after it. A deleted row is kept in
-- t_pos_cm_data (its table and the row as JSON) with its own ts, so that a POS can drop it too.
create sequence if not exists dbo.pos_ts_seq;
create table if not exists dbo.t_pos_cm_data (
    flow_id numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    table_name varchar(60),
    row_data text,
    ts bigint,
    ts_date timestamp(3)
);
create or replace function dbo.pos_stamp() returns trigger language plpgsql as $$
begin
    if tg_op = 'DELETE' then
        insert into dbo.t_pos_cm_data (table_name, row_data) values (tg_table_name, to_jsonb(old)::text);
        return old;
    end if;
    new.ts := nextval('dbo.pos_ts_seq');
    new.ts_date := clock_timestamp();
    return new;
end $$;
do $$
declare t text;
begin
    foreach t in array array['t_bd_item_info', 't_bd_item_barcode', 't_rm_vip_info', 't_pos_cm_data', 't_rm_vip_plus', 't_rm_vip_plus_gift_set',
        't_rm_vip_plusmaster', 't_rm_vip_plusdetail', 't_sys_pos_status', 't_sys_operator', 't_bd_branch_info', 't_sys_system', 't_bd_base_code',
        't_bd_item_cls', 't_pos_kitchen_print', 't_bd_item_combsplit', 't_pc_branch_price', 't_rm_counter', 't_vip_birthday_plan_master',
        't_vip_birthday_plan_detail', 't_vip_birthday_plan_branch', 't_rm_vip_speprice_master', 't_rm_vip_speprice_detail', 't_rm_vip_speprice_branch',
        't_im_barcode_stock', 't_bd_payment_info', 't_rm_plan_master', 't_rm_plan_rule', 't_rm_plan_branch', 't_rm_vip_type',
        't_sys_mailmsg_info', 't_wx_lottery_draw_info']
    loop
        execute format('alter table dbo.%I add column if not exists ts bigint', t);
        execute format('alter table dbo.%I add column if not exists ts_date timestamp(3)', t);
        execute format('update dbo.%I set ts = nextval(''dbo.pos_ts_seq''), ts_date = clock_timestamp() where ts is null', t);
        execute format('drop trigger if exists %I on dbo.%I', t || '_pos_stamp', t);
        if t = 't_pos_cm_data' then
            execute format('create trigger %I before insert on dbo.%I for each row execute function dbo.pos_stamp()', t || '_pos_stamp', t);
        else
            execute format('create trigger %I before insert or update or delete on dbo.%I for each row execute function dbo.pos_stamp()', t || '_pos_stamp', t);
        end if;
    end loop;
end $$;

