-- The product's stored procedures that the program calls, as PostgreSQL functions in schema dbo. The SQL Server
-- stand-in turns "exec dbo.pr_x @a, @b" (and RPC calls by name) into "select * from dbo.pr_x(...)". Parameter
-- names are the callers' (002 PriceService, OperGrantService); result columns are the properties of the classes
-- the callers read the rows into (PriceDTO, PriceDTON, ProCodeDTO, t_OperationRights).
--
-- Prices: t_bd_item_info holds the item's prices (price = purchase, base_price = wholesale, sale_price = retail,
-- vip_price.., base_price1..8, scheme_price = delivery); t_pc_branch_price holds a branch's own prices for an item,
-- keyed by the branch or warehouse number (a warehouse number starts with its branch's 4 characters);
-- t_bd_supcust_item holds the prices agreed with a supplier (supcust_flag 'S') or customer ('C');
-- t_im_branch_stock holds stock quantity and average cost per warehouse.

-- Item numbers of a list joined with "|" (as PriceService joins them), trimmed, without blanks and repeats.
create or replace function dbo.pr_split_items(list text) returns table (item_no text)
language sql immutable as $$
    select distinct trim(x) from string_to_table(coalesce(list, ''), '|') as x where trim(x) <> ''
$$;

-- The branch's own price row for an item: the row of this branch/warehouse number, else of its branch (first 4
-- characters).
create or replace function dbo.pr_branch_price_row(p_item text, p_branch text) returns setof dbo.t_pc_branch_price
language sql stable as $$
    select * from dbo.t_pc_branch_price
    where item_no = p_item and branch_no in (trim(p_branch), left(trim(p_branch), 4))
    order by (branch_no = trim(p_branch)) desc
    limit 1
$$;

-- Price of one item by pricing strategy, the codes the customer page offers for acc_level:
-- 0 purchase price, 1 wholesale price, 2 retail price, 3 current cost, 5 last price to the customer,
-- 6 price agreed with the customer, 8 zero, 9 member price, A-H wholesale price 1-8, I-L member price 2-5,
-- X delivery price. The branch's own price wins over the item's; an empty code means 1 (wholesale).
-- 5 and 6 need a customer (p_supcust); without an agreed/last price they fall back to the wholesale price.
-- NULL when the item does not exist.
create or replace function dbo.pr_level_price(p_item text, p_branch text, p_level text, p_supcust text)
returns numeric language plpgsql stable as $$
declare
    i dbo.t_bd_item_info;
    b dbo.t_pc_branch_price;
    lvl text := upper(coalesce(nullif(trim(p_level), ''), '1'));
    v numeric;
begin
    select * into i from dbo.t_bd_item_info where item_no = p_item;
    if not found then
        return null;
    end if;
    select * into b from dbo.pr_branch_price_row(p_item, p_branch);
    v := case lvl
        when '0' then coalesce(b.price, i.price)
        when '1' then coalesce(b.base_price, i.base_price)
        when '2' then coalesce(b.sale_price, i.sale_price)
        when '3' then coalesce((select s.cost_price from dbo.t_im_branch_stock s
                                where s.item_no = p_item and s.branch_no = trim(p_branch) and s.cost_price is not null
                                order by s.flow_id desc limit 1),
                               b.cost_price, b.price, i.price)
        when '5' then (select nullif(si.last_price, 0) from dbo.t_bd_supcust_item si
                       where si.item_no = p_item and si.supcust_no = trim(p_supcust) and si.supcust_flag = 'C')
        when '6' then (select nullif(si.appointed_price, 0) from dbo.t_bd_supcust_item si
                       where si.item_no = p_item and si.supcust_no = trim(p_supcust) and si.supcust_flag = 'C')
        when '8' then 0
        when '9' then coalesce(b.vip_price, i.vip_price)
        when 'A' then coalesce(b.base_price1, i.base_price1)
        when 'B' then coalesce(b.base_price2, i.base_price2)
        when 'C' then coalesce(b.base_price3, i.base_price3)
        when 'D' then coalesce(b.base_price4, i.base_price4)
        when 'E' then coalesce(b.base_price5, i.base_price5)
        when 'F' then coalesce(b.base_price6, i.base_price6)
        when 'G' then coalesce(b.base_price7, i.base_price7)
        when 'H' then coalesce(b.base_price8, i.base_price8)
        when 'I' then coalesce(b.vip_price2, i.vip_price2)
        when 'J' then coalesce(b.vip_price3, i.vip_price3)
        when 'K' then coalesce(b.vip_price4, i.vip_price4)
        when 'L' then coalesce(b.vip_price5, i.vip_price5)
        when 'X' then coalesce(b.scheme_price, i.scheme_price)
        end;
    if v is null and lvl in ('5', '6') then
        v := coalesce(b.base_price, i.base_price);
    end if;
    return coalesce(v, 0);
end
$$;

-- Purchase price in force for a supplier at a branch (PI/PO validators compare the sheet's unit price with it):
-- the price agreed with the supplier, else the branch's purchase price, else the item's purchase price.
create or replace function dbo.pr_get_valid_price_list(itemno_list text, supcust_no text, branch_no text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no,
           coalesce((select nullif(si.appointed_price, 0) from dbo.t_bd_supcust_item si
                     where si.item_no = l.item_no and si.supcust_no = trim($2) and si.supcust_flag = 'S'),
                    dbo.pr_level_price(l.item_no, $3, '0', null))
    from dbo.pr_split_items($1) l
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- Purchase price when ordering from a supplier's warehouse: the price agreed with the supplier, else the branch's
-- own purchase price for the item; NULL when neither is set (PriceDTON.price is nullable).
create or replace function dbo.pr_get_pf_price(itemno_list text, branch_no text, supcust_no text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no,
           coalesce((select nullif(si.appointed_price, 0) from dbo.t_bd_supcust_item si
                     where si.item_no = l.item_no and si.supcust_no = trim($3) and si.supcust_flag = 'S'),
                    (select b.price from dbo.pr_branch_price_row(l.item_no, $2) b))
    from dbo.pr_split_items($1) l
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- Base (selling) price for a customer at a branch: by the customer's pricing strategy (t_bd_supcust_info.acc_level,
-- wholesale price when the customer has none). An empty customer number means the branch itself is the customer.
create or replace function dbo.pr_get_base_price_list(itemno_list text, supcust_no text, branch_no text)
returns table (item_no text, price numeric) language sql stable as $$
    with c as (
        select coalesce(nullif(trim($2), ''), trim($3)) as cust_no
    ), lv as (
        select c.cust_no,
               (select s.acc_level from dbo.t_bd_supcust_info s where s.supcust_no = c.cust_no and s.supcust_flag = 'C') as acc_level
        from c
    )
    select l.item_no, dbo.pr_level_price(l.item_no, $3, lv.acc_level, lv.cust_no)
    from dbo.pr_split_items($1) l cross join lv
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- Price by a given pricing strategy (acc_level code, see pr_level_price): the branch's price table first, then
-- the item table.
create or replace function dbo.pr_get_item_price_base_list(itemno_list text, branch_no text, acc_level text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no, dbo.pr_level_price(l.item_no, $2, $3, null)
    from dbo.pr_split_items($1) l
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- Delivery price for goods sent from one branch to another: the receiving branch's own delivery price when
-- delivery goes by branch scheme (system value branch_scheme_price, "1" unless set otherwise), else the item's.
-- fromBranchNo and loginBranchNo do not change the price.
create or replace function dbo.pr_get_scheme_price_list(itemNos text, toBranchNo text, fromBranchNo text, loginBranchNo text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no,
           coalesce(case when coalesce((select nullif(trim(s.sys_var_value), '') from dbo.t_sys_system s
                                         where s.sys_var_id = 'branch_scheme_price'), '1') = '1'
                         then (select b.scheme_price from dbo.pr_branch_price_row(l.item_no, $2) b) end,
                    i.scheme_price, 0)
    from dbo.pr_split_items($1) l
    join dbo.t_bd_item_info i on i.item_no = l.item_no
$$;

-- Average cost in one warehouse: its stock row's cost; without one, the branch's cost price, else the
-- purchase price.
create or replace function dbo.pr_get_avg_cost_list(itemno_list text, branch_no text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no,
           coalesce((select s.cost_price from dbo.t_im_branch_stock s
                     where s.item_no = l.item_no and s.branch_no = trim($2) and s.cost_price is not null
                     order by s.flow_id desc limit 1),
                    (select b.cost_price from dbo.pr_branch_price_row(l.item_no, $2) b),
                    dbo.pr_level_price(l.item_no, $2, '0', null))
    from dbo.pr_split_items($1) l
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- Average cost over all warehouses of the branch (numbers starting with its first 4 characters), weighted by the
-- stock quantity held (a plain average where no warehouse holds stock); falls back like pr_get_avg_cost_list.
create or replace function dbo.pr_get_avg_cost_list2(itemno_list text, branch_no text)
returns table (item_no text, price numeric) language sql stable as $$
    select l.item_no,
           coalesce((select case when sum(case when s.stock_qty > 0 then s.stock_qty end) > 0
                                 then round(sum(case when s.stock_qty > 0 then s.stock_qty * s.cost_price end)
                                            / sum(case when s.stock_qty > 0 then s.stock_qty end), 4)
                                 else round(avg(s.cost_price), 4) end
                     from dbo.t_im_branch_stock s
                     where s.item_no = l.item_no and s.branch_no like left(trim($2), 4) || '%' and s.cost_price is not null),
                    (select b.cost_price from dbo.pr_branch_price_row(l.item_no, $2) b),
                    dbo.pr_level_price(l.item_no, $2, '0', null))
    from dbo.pr_split_items($1) l
    where exists (select 1 from dbo.t_bd_item_info i where i.item_no = l.item_no)
$$;

-- An item's extension properties pro_code1..9 by name: the code's name in t_bd_base_code (code types S1..S9, as
-- the item page looks them up), or the code itself when it has no name there.
create or replace function dbo.pr_get_item_procode(itemno_list text)
returns table (item_no text, pro_code1 text, pro_code2 text, pro_code3 text, pro_code4 text, pro_code5 text,
               pro_code6 text, pro_code7 text, pro_code8 text, pro_code9 text)
language sql stable as $$
    select i.item_no,
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S1' and c.code_id = i.pro_code1), i.pro_code1),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S2' and c.code_id = i.pro_code2), i.pro_code2),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S3' and c.code_id = i.pro_code3), i.pro_code3),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S4' and c.code_id = i.pro_code4), i.pro_code4),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S5' and c.code_id = i.pro_code5), i.pro_code5),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S6' and c.code_id = i.pro_code6), i.pro_code6),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S7' and c.code_id = i.pro_code7), i.pro_code7),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S8' and c.code_id = i.pro_code8), i.pro_code8),
           coalesce((select c.code_name from dbo.t_bd_base_code c where c.type_no = 'S9' and c.code_id = i.pro_code9), i.pro_code9)
    from dbo.pr_split_items($1) l
    join dbo.t_bd_item_info i on i.item_no = l.item_no
$$;

-- The operator's menu rights: every menu (not the 'MODU' module entries) that one of the operator's roles
-- (t_sys_oper_roles) may open, with the union of the roles' grants (t_sys_role_grant grant0..grant9, "1" = granted:
-- 0 open, 1 edit, 2 delete, 3 approve, 4 setting, 5 print, 6 export, 7 change price, 9 print template). A menu's
-- module is the 'MODU' menu with the same first character. Operator 1001, the super user, has every menu with
-- every grant. "order" is the menu's place by menu_id.
create or replace function dbo.pr_getOperationRights(oper_id text)
returns table ("funcId" text, "funcName" text, "moduleId" text, "moduleName" text, "menuId" text, "menuName" text,
               "menuUrl" text, "menuType" text, "menuParameter" text, net_flag text, net_open_parameter text,
               "openGrant" text, "editGrant" text, "deleteGrant" text, "approveGrant" text, "settingGrant" text,
               "printGrant" text, "exportGrant" text, "changePriceGrant" text, "printSetGrant" text, "order" numeric)
language sql stable as $$
    with g as (
        select rg.menu_id,
               max(rg.grant0) as g0, max(rg.grant1) as g1, max(rg.grant2) as g2, max(rg.grant3) as g3,
               max(rg.grant4) as g4, max(rg.grant5) as g5, max(rg.grant6) as g6, max(rg.grant7) as g7, max(rg.grant9) as g9
        from dbo.t_sys_role_grant rg
        join dbo.t_sys_oper_roles r on r.role_id = rg.role_id
        where r.oper_id = trim($1)
        group by rg.menu_id
    ), su as (
        select trim($1) = '1001' as yes
    )
    select m.menu_id, m.menu_name, md.menu_id, md.menu_name, m.menu_id, m.menu_name,
           m.menu_code, m.menu_type, m.menu_parameter, m.net_flag, m.net_open_parameter,
           case when su.yes then '1' else coalesce(g.g0, '0') end,
           case when su.yes then '1' else coalesce(g.g1, '0') end,
           case when su.yes then '1' else coalesce(g.g2, '0') end,
           case when su.yes then '1' else coalesce(g.g3, '0') end,
           case when su.yes then '1' else coalesce(g.g4, '0') end,
           case when su.yes then '1' else coalesce(g.g5, '0') end,
           case when su.yes then '1' else coalesce(g.g6, '0') end,
           case when su.yes then '1' else coalesce(g.g7, '0') end,
           case when su.yes then '1' else coalesce(g.g9, '0') end,
           (row_number() over (order by m.menu_id))::numeric
    from dbo.t_sys_menu m
    cross join su
    left join g on g.menu_id = m.menu_id
    left join lateral (
        select x.menu_id, x.menu_name from dbo.t_sys_menu x
        where x.menu_type = 'MODU' and left(x.menu_id, 1) = left(m.menu_id, 1)
        order by x.menu_id limit 1
    ) md on true
    where coalesce(m.menu_type, '') <> 'MODU' and (su.yes or g.g0 = '1')
    order by m.menu_id
$$;

-- "exec pr_getOperationRights 1001" with a bare number, which SQL Server converts to the string parameter.
create or replace function dbo.pr_getOperationRights(oper_id integer)
returns table ("funcId" text, "funcName" text, "moduleId" text, "moduleName" text, "menuId" text, "menuName" text,
               "menuUrl" text, "menuType" text, "menuParameter" text, net_flag text, net_open_parameter text,
               "openGrant" text, "editGrant" text, "deleteGrant" text, "approveGrant" text, "settingGrant" text,
               "printGrant" text, "exportGrant" text, "changePriceGrant" text, "printSetGrant" text, "order" numeric)
language sql stable as $$
    select * from dbo.pr_getOperationRights($1::text)
$$;
