-- Items: the item list, the item form and the picture page. The columns and tables their ISHOP4
-- members read and write beyond the EF model, and the units the form offers.

-- The item form saves these beside the EF model's columns (BDItemInfoDAL.Insert/Update, SelectOrderMessage).
alter table dbo.t_bd_item_info add column if not exists item_englishname text;      -- 英文名称
alter table dbo.t_bd_item_info add column if not exists vip_mark_percentage text;   -- 会员营销提成计算：1 是
alter table dbo.t_bd_item_info add column if not exists age_id text;                -- 年龄段（t_bd_age_group）
alter table dbo.t_bd_item_info add column if not exists promote_flag text;          -- 促销：1 是

-- The fabric and lining composition of an item (BDFabricComponentDAL, BDLiningComponentDAL).
create table if not exists dbo.t_bd_item_fabric (
    item_no varchar(128) not null,                 -- 商品
    fabric_id varchar(128) not null,               -- 面料（t_bd_fabric_code）
    content_percent numeric(18,2),                 -- 含量百分比
    oper_id varchar(20),
    oper_date timestamp(3),
    primary key (item_no, fabric_id)
);
create table if not exists dbo.t_bd_item_lining (
    item_no varchar(128) not null,                 -- 商品
    lining_id varchar(128) not null,               -- 里料（t_bd_lining_code）
    content_percent numeric(18,2),                 -- 含量百分比
    oper_id varchar(20),
    oper_date timestamp(3),
    primary key (item_no, lining_id)
);

-- The defaults of a new item (row item_no 'default' of t_bd_item_setup, db/53): the form's GetDefaultData also reads these.
alter table dbo.t_bd_item_setup add column if not exists vip_mark_percentage text;
alter table dbo.t_bd_item_setup add column if not exists pro_code1 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code2 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code3 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code4 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code5 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code6 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code7 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code8 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code9 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code10 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code11 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code12 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code13 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code14 text;
alter table dbo.t_bd_item_setup add column if not exists pro_code15 text;

-- Items taken out of the item file (商品废弃表): a new item may not reuse their numbers (ItemOutDal.CheckItemNOUique).
create table if not exists dbo.t_bd_item_out (
    item_no varchar(128) not null primary key,     -- 商品
    item_name text,                                -- 品名
    oper_id varchar(20),
    oper_date timestamp(3)
);

-- Batch stock by barcode: the form logs these when a batch item turns into a standard one (BDItemInfoDAL.GetItemBarcodes).
alter table dbo.t_im_barcode_stock add column if not exists valid_date timestamp(3);    -- 效期
alter table dbo.t_im_barcode_stock add column if not exists produce_date timestamp(3);  -- 生产日期

-- Units (base code type DW): the form's unit list; a form without units cannot save an item.
insert into dbo.t_bd_base_code (type_no, code_id, code_name) values
    ('DW', '01', '件'), ('DW', '02', '个'), ('DW', '03', '双')
on conflict (type_no, code_id) do nothing;
