-- Item upkeep: phase-out (ItemOut.aspx, menu 1304), batch update (ItemAllUpdate.aspx 1309,
-- ItemAllUpdateOther.aspx 1310, UpdateItemList.aspx 1311), renumbering (ItemNoUpdate.aspx 1305) and stock-level targets
-- (StockageInput.aspx 1501, StockageCopy.aspx 1502). The tables and columns their ISHOP4 members read and write beyond the
-- EF model.

-- The expiry reminders (days) that the batch update writes (ItemUpDateDAL.Update, 到期预警提醒 一级/二级/三级).
alter table dbo.t_bd_item_info add column if not exists first_remind integer;
alter table dbo.t_bd_item_info add column if not exists second_remind integer;
alter table dbo.t_bd_item_info add column if not exists third_remind integer;

-- The renumbering log (BDItemUpdateFlowDal.Insert): old and new code, type 1 item number, 2 supplier/customer, 3 sub-code.
create table if not exists dbo.t_bd_item_update_flow (
    flow_no numeric(18,0) not null default nextval('dbo.identity_seq') primary key,
    old_itemno varchar(128),                       -- 原编码
    new_itemno varchar(128),                       -- 新编码
    item_name text,                                -- 名称
    oper_date timestamp(3),
    oper_id varchar(20),
    flag varchar(10),                              -- 记录状态
    type varchar(10),                              -- 编码种类
    memo text,
    com_flag varchar(10)
);

-- The stock-level targets of a storage location (BDPlaceItemInfoDAL, IMStockTargetDAL): per item and sub-code
-- (item_barcode '' for the item as a whole). A warehouse's targets stay in t_im_stock_target.
create table if not exists dbo.t_bd_place_item_info (
    place_no varchar(128) not null,                -- 库位（t_bd_item_place）
    item_no varchar(128) not null,                 -- 商品
    item_barcode varchar(128) not null default '', -- 子码
    min_qty numeric(18,2),                         -- 库存下限
    max_qty numeric(18,2),                         -- 库存上限
    primary key (place_no, item_no, item_barcode)
);

-- The items an operator imported into the phase-out page (ItemOutDal.QueryImportData), optionally per branch.
create table if not exists dbo.t_bd_item_out_import (
    oper_id varchar(20) not null,
    item_no varchar(128) not null,
    branch_no varchar(20) not null default '',
    primary key (oper_id, item_no, branch_no)
);
