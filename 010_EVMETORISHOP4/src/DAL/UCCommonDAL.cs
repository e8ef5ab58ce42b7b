/*
 * Finds reference records for a code-picker control. A static dictionary maps each UCType to a
 * Source, which names the table (aliased t), the code and name columns with their titles, any
 * extra columns, a fixed filter and other columns to match in code search. GetBaseCode first picks
 * the Source: a special one for the coupon-bag send list, the base-code table keyed by the type's
 * name for unmapped types, or the dictionary entry otherwise. It then appends filters from the
 * flag, the search text, the login branch, the condition dictionary and the data grants, and
 * collects every value as a SqlParameter. The finished select numbers its rows by code and goes to
 * DbHelperSQL.QueryPaging with that number as the sort key.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 编码选择控件的查找：按资料类型（UCType）取表、编码列与名称列。结果的列依次为 序号、编码、名称、其余列；
    /// 没有专门资料表的类型取基础代码 t_bd_base_code 中类型编号（type_no）为该类型名的代码
    /// </summary>
    public class UCCommonDAL
    {
        /// <summary>
        /// 一种资料的来源
        /// </summary>
        private class Source
        {
            /// <summary>
            /// Every filter and select in GetBaseCode writes columns as t.xxx, so From must alias
            /// its table as t; GetBaseCode also recognises some tables by the start of From
            /// followed by a space.
            /// </summary>
            public string From;        // 表（别名 t）
            public string Code;        // 编码列
            public string Name;        // 名称列
            public string CodeTitle;   // 编码列标题
            public string NameTitle;   // 名称列标题
            public string Extras;      // 其余列（含标题）；含 t.branch_no、t.oper_date 列的可按机构、日期过滤
            public string Where;       // 固定条件
            public string[] Alt;       // 按编码查找时也匹配的列（助记码、手机号等）

            /// <summary>
            /// When no alt arguments are passed, params makes Alt an empty array, so the loops over
            /// Alt in GetBaseCode add nothing and need no null check.
            /// </summary>
            public Source(string from, string code, string name, string codeTitle, string nameTitle, string extras = "", string where = "", params string[] alt)
            {
                From = from;
                Code = code;
                Name = name;
                CodeTitle = codeTitle;
                NameTitle = nameTitle;
                Extras = extras;
                Where = where;
                Alt = alt;
            }
        }

        /// <summary>
        /// The dictionary is built once, on first use of the class, and the shown code only reads
        /// it afterwards. Many types share one Source instance; for example, User, Operatory,
        /// SaleMan, Payer and JSBranch all search operators.
        /// </summary>
        private static readonly Dictionary<UCType, Source> Sources = BuildSources();

        private static Dictionary<UCType, Source> BuildSources()
        {
            Dictionary<UCType, Source> map = new Dictionary<UCType, Source>();
            Source oper = new Source("t_sys_operator t", "t.oper_id", "t.oper_name", "操作员编码", "操作员名称", ", t.branch_no as [机构]");
            foreach (UCType t in new[] { UCType.User, UCType.Operatory, UCType.SaleMan, UCType.Payer, UCType.JSBranch }) map[t] = oper;
            Source saleman = new Source("t_rm_saleman t", "t.sale_id", "t.saleman_name", "营业员编码", "营业员名称", ", t.branch_no as [机构]");
            map[UCType.Employee] = saleman;
            map[UCType.Sales] = saleman;
            Source role = new Source("t_sys_role t", "t.role_id", "t.role_name", "角色编码", "角色名称");
            map[UCType.RoleInfo] = role;
            map[UCType.SYS_Role] = role;
            Source branch = new Source("t_bd_branch_info t", "t.branch_no", "t.branch_name", "机构编码", "机构名称", ", t.trade_type as [业务类型]");
            foreach (UCType t in new[] { UCType.Branch, UCType.BranchNo, UCType.Company }) map[t] = branch;
            map[UCType.BranchArea] = new Source("t_bd_branch_area t", "t.branch_clsno", "t.branch_clsname", "区域编码", "区域名称");
            // Every supplier/customer source shares these extras; t.sub_no is also passed as an
            // Alt column, so typing a sub number finds the partner in code search.
            const string partnerExtras = ", t.sub_no, t.sup_man as [联系人], t.sup_tel as [电话]";
            map[UCType.Supplier] = new Source("t_bd_supcust_info t", "t.supcust_no", "t.sup_name", "客户编码", "客户名称", partnerExtras, "t.supcust_flag = 'S'", "t.sub_no");
            map[UCType.Supcust] = new Source("t_bd_supcust_info t", "t.supcust_no", "t.sup_name", "供应商编码", "供应商名称", partnerExtras, "t.supcust_flag = 'S'", "t.sub_no");
            Source custom = new Source("t_bd_supcust_info t", "t.supcust_no", "t.sup_name", "客户编码", "客户名称", partnerExtras, "t.supcust_flag = 'C'", "t.sub_no");
            map[UCType.Custom] = custom;
            map[UCType.Customer_ZJ] = custom;
            // With no fixed Where this source lists suppliers and customers together, and the
            // extra 类型 column shows supcust_flag to tell them apart.
            Source supcust = new Source("t_bd_supcust_info t", "t.supcust_no", "t.sup_name", "编码", "名称", partnerExtras + ", t.supcust_flag as [类型]", "", "t.sub_no");
            map[UCType.SupcustCustom] = supcust;
            map[UCType.VipSup] = supcust;
            Source cls = new Source("t_bd_item_cls t", "t.item_clsno", "t.item_clsname", "类别编码", "类别名称");
            map[UCType.ItemClass] = cls;
            map[UCType.ItemClass1] = cls;
            map[UCType.Brand] = new Source("t_bd_item_brand t", "t.item_brand", "t.item_brandname", "品牌编码", "品牌名称");
            Source counter = new Source("t_rm_counter t", "t.counter_id", "t.counter_name", "柜组编码", "柜组名称", ", t.memo as [备注]");
            map[UCType.ShopCounter] = counter;
            map[UCType.ItemDept] = counter;
            const string itemExtras = ", t.item_subno as [自编码], t.unit_no as [单位], t.item_size as [规格]";
            map[UCType.ItemWholeSale] = new Source("t_bd_item_info t", "t.item_no", "t.item_name", "商品编码", "商品名称", itemExtras, "", "t.item_subno");
            // ComItem keeps only items with combine_sta '1'. ItemCombsplit keeps items found in
            // t_bd_item_combsplit, and GetBaseCode narrows that to one combined item's components
            // when codeOrItem is given.
            map[UCType.ComItem] = new Source("t_bd_item_info t", "t.item_no", "t.item_name", "商品编码", "商品名称", itemExtras, "t.combine_sta = '1'", "t.item_subno");
            map[UCType.ItemCombsplit] = new Source("t_bd_item_info t", "t.item_no", "t.item_name", "商品编码", "商品名称", itemExtras,
                "t.item_no in (select c.item_no from t_bd_item_combsplit c)", "t.item_subno");
            Source place = new Source("t_bd_item_place t", "t.place_no", "t.place_name", "货位编码", "货位名称", ", t.branch_no as [机构]");
            map[UCType.ItemPlace] = place;
            map[UCType.ItemPlaceNew] = place;
            map[UCType.ColorNO] = new Source("t_bd_color_code t", "t.color_id", "t.color_name", "花色编码", "花色名称", ", t.memo as [备注]");
            map[UCType.SizeNO] = new Source("t_bd_size_code t", "t.size_id", "t.size_name", "尺码编码", "尺码名称", ", t.memo as [备注]");
            map[UCType.PayWay] = new Source("t_bd_payment_info t", "t.pay_way", "t.pay_name", "付款方式", "名称", ", t.rate as [汇率], t.pay_flag as [标志]");
            map[UCType.CodeType] = new Source("t_bd_base_code_type t", "t.type_no", "t.type_name", "类型编码", "类型名称");
            map[UCType.Code] = new Source("t_bd_base_code t", "t.code_id", "t.code_name", "编码", "名称", ", t.type_no as [类型]");
            Source licence = new Source("t_bd_licence_type t", "t.type_no", "t.type_name", "类型编码", "类型名称", ", t.memo as [备注]");
            map[UCType.CertType] = licence;
            map[UCType.CertTypeNo] = licence;
            // 商品扩展属性 1～15：基础代码类型 S1～S9、SM、SF、SG、SH、SN、SJ（同商品档案）
            string[] proTypes = { "S1", "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9", "SM", "SF", "SG", "SH", "SN", "SJ" };
            // proTypes[i] pairs with proCodes[i]; both arrays hold 15 entries and the loop counts
            // by proCodes, so their lengths and order must stay matched. For example, index 9
            // gives ProCode10 the filter t.type_no = 'SM'.
            UCType[] proCodes = { UCType.ProCode1, UCType.ProCode2, UCType.ProCode3, UCType.ProCode4, UCType.ProCode5, UCType.ProCode6, UCType.ProCode7, UCType.ProCode8,
                UCType.ProCode9, UCType.ProCode10, UCType.ProCode11, UCType.ProCode12, UCType.ProCode13, UCType.ProCode14, UCType.ProCode15 };
            for (int i = 0; i < proCodes.Length; i++)
            {
                map[proCodes[i]] = new Source("t_bd_base_code t", "t.code_id", "t.code_name", "编码", "名称", "", "t.type_no = '" + proTypes[i] + "'");
            }
            // Listing t.branch_no as and t.oper_date as in these extras is what makes GetBaseCode
            // apply its branch and date-range filters to these document sources.
            const string sheetExtras = ", t.branch_no as [机构], t.oper_date as [日期]";
            map[UCType.BillNO] = new Source("t_im_sheet_master t", "t.sheet_no", "t.memo", "单号", "备注", sheetExtras);
            map[UCType.CheckNO] = new Source("t_im_check_master t", "t.sheet_no", "t.memo", "单号", "备注", sheetExtras);
            map[UCType.StockNo] = new Source("t_im_check_init t", "t.sheet_no", "t.memo", "盘点批号", "备注", sheetExtras);
            Source vipType = new Source("t_rm_vip_type t", "t.type_id", "t.type_name", "类型编码", "类型名称", ", t.memo as [备注]");
            foreach (UCType t in new[] { UCType.MemberTypeNo, UCType.VipClass, UCType.VipClassYN, UCType.VipRank, UCType.VipGradeNo, UCType.ItemVipGradeNo }) map[t] = vipType;
            map[UCType.MemberLabelInfo] = new Source("t_bd_vip_tag t", "t.tag_id", "t.tag_name", "标签编码", "标签名称");
            // Code search on members matches card_id, card_no or mobile by prefix, so entering the
            // start of a phone number also finds the member.
            Source vip = new Source("t_rm_vip_info t", "t.card_id", "t.vip_name", "会员卡号", "姓名", ", t.mobile as [手机], t.card_type as [卡类型]", "", "t.card_no", "t.mobile");
            foreach (UCType t in new[] { UCType.Vip, UCType.VipInfo, UCType.VipNoPwdNew, UCType.VipRemindersPfm, UCType.VipDraw, UCType.VipCardtply }) map[t] = vip;
            Source cert = new Source("t_rm_giftcert_baseinfo t", "t.cert_code", "t.cert_type", "编码", "类型", ", t.memo as [备注], t.cert_amt as [面额]");
            map[UCType.VipCardScheme] = cert;
            map[UCType.VipGiftCoupontypeNo] = cert;
            // 券包：第 4 列为售价，第 5 列为所含券的面额合计
            map[UCType.ValueCardBags] = new Source("t_vip_certbags_set t", "t.certbags_id", "t.certbags_name", "券包编码", "券包名称",
                ", t.certbags_price as [售价], (select isnull(sum(d.cert_num * g.cert_amt), 0) from t_vip_certbags_set_detail d inner join t_rm_giftcert_baseinfo g on g.cert_code = d.cert_code where d.certbags_id = t.certbags_id) as [面额], t.memo as [备注]");
            return map;
        }

        /// <summary>
        /// 发券界面的券包（VipCardScheme 在券包发放列表中）
        /// </summary>
        private static readonly Source CertBags = new Source("t_vip_certbags_set t", "t.certbags_id", "t.certbags_name", "券包编码", "券包名称", ", t.memo as [备注], t.certbags_price as [售价]");

        /// <summary>
        /// 没有专门资料表的类型：基础代码中类型编号为类型名的代码
        /// </summary>
        private static readonly Source BaseCode = new Source("t_bd_base_code t", "t.code_id", "t.code_name", "编码", "名称", "", "t.type_no = @type_no");

        /// <summary>
        /// 查找资料，结果放入 pageModel.ResultDt（列：序号、编码、名称、其余列）
        /// </summary>
        /// <param name="ucType">资料类型</param>
        /// <param name="pageType">控件所在界面</param>
        /// <param name="branchNo">登录机构；区域操作员为区域编码</param>
        /// <param name="codeOrItem">flag 为 G 时是输入的编码（按编码前缀及助记码等查找），否则是弹出窗口的商品编码（成份商品取该组合商品的成份）</param>
        /// <param name="flag">G：控件按编码查找；其余：弹出窗口查询</param>
        /// <param name="query">弹出窗口的查询文字：编码或名称中含有</param>
        /// <param name="tradeType">登录机构业务类型；99 为区域，机构只取区域内的</param>
        /// <param name="condition">附加条件：trade_type（机构业务类型，逗号分隔）、branch_no、begionDate/endDate（单据日期）、
        /// sale_flag/sale_id（导购只查自己）、ItemClsDataGrant、ItemBrandDataGrant（类别、品牌数据权限）</param>
        public static PagingBase GetBaseCode(UCType ucType, PageType pageType, string branchNo, string codeOrItem, string flag, string query,
            string tradeType, PagingBase pageModel, Dictionary<string, string> condition)
        {
            // Collects the value of every filter added below. Each name is fixed per filter or
            // numbered per list item, so no two filters share a name.
            List<SqlParameter> parameters = new List<SqlParameter>();
            Source src;
            // The coupon-bag send list needs bag id, name, memo and price, not the
            // gift-certificate list that VipCardScheme maps to in Sources, so this pair is tested
            // before the dictionary lookup.
            if (ucType == UCType.VipCardScheme && pageType == PageType.VipCardSchemeSendList)
            {
                src = CertBags;
            }
            else if (!Sources.TryGetValue(ucType, out src))
            {
                // A UCType missing from Sources is read as base codes whose type_no equals the
                // enum member's name, passed as @type_no.
                src = BaseCode;
                parameters.Add(new SqlParameter("@type_no", ucType.ToString()));
            }
            // A null condition becomes an empty dictionary so that Value can read it safely; the
            // caller's dictionary itself is not changed.
            condition = condition ?? new Dictionary<string, string>();
            // Starting from 1 = 1 when there is no fixed filter lets every later filter append
            // with " and".
            string where = src.Where == "" ? " where 1 = 1" : " where " + src.Where;

            // Null is treated as empty; with flag G an empty code becomes the pattern '%', which
            // matches every non-null code.
            codeOrItem = (codeOrItem ?? "").Trim();
            if (flag == "G")
            {
                // Prefix search on the code and on each Alt column. For example, typing 1001 for a
                // member builds (t.card_id like @code or t.card_no like @code or t.mobile like
                // @code) with @code = '1001%'.
                string match = src.Code + " like @code";
                foreach (string alt in src.Alt)
                {
                    match += " or " + alt + " like @code";
                }
                where += " and (" + match + ")";
                parameters.Add(new SqlParameter("@code", codeOrItem + "%"));
            }
            else if (codeOrItem != "" && ucType == UCType.ItemCombsplit)
            {
                where += " and t.item_no in (select c.item_no from t_bd_item_combsplit c where c.comb_item_no = @item_no)";
                // This applies only to ItemCombsplit with a non-empty item code outside
                // code-search mode; other popup calls ignore codeOrItem.
                parameters.Add(new SqlParameter("@item_no", codeOrItem));
            }
            if (!string.IsNullOrEmpty(query))
            {
                // The popup text is a contains-match on code, name and Alt columns; ' ab ' is
                // trimmed to the pattern '%ab%'. Whitespace-only text passes the IsNullOrEmpty
                // test and becomes '%%'.
                string match = src.Code + " like @query or " + src.Name + " like @query";
                foreach (string alt in src.Alt)
                {
                    match += " or " + alt + " like @query";
                }
                where += " and (" + match + ")";
                parameters.Add(new SqlParameter("@query", "%" + query.Trim() + "%"));
            }

            // These filters apply only to branch sources (Branch, BranchNo, Company); the trailing
            // space in the prefix limits the match to that exact table name.
            if (src.From.StartsWith("t_bd_branch_info "))
            {
                // For an area login (trade type 99), branchNo holds the area code and only
                // branches whose class number starts with it are kept. For example, area 01 keeps
                // branch_clsno 0101 and 0102.
                if (tradeType == "99" && !string.IsNullOrEmpty(branchNo))
                {
                    where += " and t.branch_clsno like @area_no";
                    parameters.Add(new SqlParameter("@area_no", branchNo.Trim() + "%"));
                }
                // trade_type may list several types, quoted or not. ListParameters turns "'1','3'"
                // into @trade_type0,@trade_type1 with the values 1 and 3.
                string tradeTypes = Value(condition, "trade_type");
                if (tradeTypes != "")
                {
                    where += " and t.trade_type in (" + ListParameters("@trade_type", tradeTypes, parameters) + ")";
                }
            }
            string conditionBranch = Value(condition, "branch_no");
            // Only sources showing t.branch_no in their extras are filtered: operators, salesmen,
            // item places and the three document sources. Branch sources carry branch_no as their
            // code, so this filter skips them.
            if (conditionBranch != "" && src.Extras.Contains("t.branch_no as"))
            {
                where += " and t.branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", conditionBranch));
            }
            if (src.Extras.Contains("t.oper_date as"))
            {
                // 读不成日期的日期同空日期：不限
                System.DateTime begin, end;
                // The begin date is cut to midnight. The end date gets one day added so the whole
                // end day is included: an endDate on day D gives oper_date < midnight starting day
                // D+1.
                if (System.DateTime.TryParse(Value(condition, "begionDate"), out begin))
                {
                    where += " and t.oper_date >= @begin_date";
                    parameters.Add(new SqlParameter("@begin_date", begin.Date));
                }
                if (System.DateTime.TryParse(Value(condition, "endDate"), out end))
                {
                    where += " and t.oper_date < @end_date";
                    parameters.Add(new SqlParameter("@end_date", end.Date.AddDays(1)));
                }
            }
            // sale_flag is compared to "true" in any case; a missing sale_id becomes '' and
            // matches only salesmen with an empty id.
            if (src.From.StartsWith("t_rm_saleman ") && Value(condition, "sale_flag").ToLower() == "true")
            {
                where += " and t.sale_id = @sale_id";
                parameters.Add(new SqlParameter("@sale_id", Value(condition, "sale_id")));
            }
            string clsGrant = Value(condition, "ItemClsDataGrant");
            // An empty grant or ALL (in any case) means no class limit. Each non-blank code
            // becomes a prefix pattern, e.g. "01,,02" gives @cls_grant0 = '01%' and @cls_grant1 =
            // '02%'; if every entry is blank, no clause is added.
            if (src.From.StartsWith("t_bd_item_cls ") && clsGrant != "" && clsGrant.ToUpper() != "ALL")
            {
                List<string> likes = new List<string>();
                foreach (string cls in clsGrant.Split(','))
                {
                    if (cls.Trim() == "")
                    {
                        continue;
                    }
                    // The name is taken from likes.Count before the add, so names run 0, 1, 2 over
                    // non-blank entries only, with no gaps for skipped ones.
                    string name = "@cls_grant" + likes.Count;
                    likes.Add("t.item_clsno like " + name);
                    parameters.Add(new SqlParameter(name, cls.Trim() + "%"));
                }
                where += likes.Count == 0 ? "" : " and (" + string.Join(" or ", likes) + ")";
            }
            string brandGrant = Value(condition, "ItemBrandDataGrant");
            // Brands are matched exactly rather than by prefix, and through ListParameters, which
            // keeps blank entries as empty-string parameters.
            if (src.From.StartsWith("t_bd_item_brand ") && brandGrant != "" && brandGrant.ToUpper() != "ALL")
            {
                where += " and t.item_brand in (" + ListParameters("@brand_grant", brandGrant, parameters) + ")";
            }

            // row_number over the code column numbers the rows 1..n in code order, and QueryPaging
            // is given [序号] as its order, so pages follow code order. The Source titles become the
            // display column names.
            string sql = "select row_number() over (order by " + src.Code + ") as [序号], " + src.Code + " as [" + src.CodeTitle + "], "
                + src.Name + " as [" + src.NameTitle + "]" + src.Extras + " from " + src.From + where;
            return DbHelperSQL.QueryPaging(sql, "[序号]", pageModel, parameters.ToArray());
        }

        /// <summary>
        /// Trims the value; a missing key or a null value gives "", which callers treat as no
        /// filter. The condition must be non-null.
        /// </summary>
        private static string Value(Dictionary<string, string> condition, string key)
        {
            string value;
            return condition.TryGetValue(key, out value) && value != null ? value.Trim() : "";
        }

        /// <summary>
        /// 逗号分隔的值（可带单引号，如 "'1','3'"）逐个作参数，返回参数名列表
        /// </summary>
        private static string ListParameters(string prefix, string values, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            foreach (string value in values.Split(','))
            {
                // Each piece, including empty ones, is named by the prefix plus its position. Its
                // value is trimmed of spaces and then of single quotes, so " '3' " becomes 3.
                string name = prefix + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, value.Trim().Trim('\'')));
            }
            return string.Join(",", names);
        }
    }
}
