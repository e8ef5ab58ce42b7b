/*
 * Holds one operator's session state: identity, login and area branches, licence-lock details,
 * permission strings, display formats and assorted flags. Almost every member is a plain get/set
 * over a private field that supplies the starting value, so most strings read as empty rather than
 * null until assigned; the auto-properties near the end are the exception. Only a few members add
 * behaviour: Sale_id turns null into an empty string, ArrLockUser splits the lock message on tabs,
 * and the six format setters replace blank input with a default. Nothing here enforces an order of
 * assignment or cross-checks related values.
 */
using System;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 操作员权限上下文
    /// </summary>
    public class OperContext {
        private string _productName = "星禾eShop服装5管理系统";
        private string _sysVerNo = "7";
        private string _OperId = "";
        private string _OperGuid = "";
        private string _OperName = "";
        private string _OperMobile = "";
        private string _RightItemClsNo = "";
        private string _BranchUp = "";
        private string _cashierFlag = "";
        private string _StockNo = "";
        private string _StockName = "";
        private string _TradeType = "0";
        /// <summary>
        /// The login branch number and name start empty, unlike LoginOperator, which presets the
        /// branch number "0000"; this class does not copy that default.
        /// </summary>
        private string _LoginBranchNo = "";
        private string _LoginBranchName = "";
        private string _BranchHeader = "";
        private string _CryptKeyValue = "CRYPT_KEY_PLACEHOLDER";
        private string _CBranchAearNo = "";
        private string _CBranchAearName = "";
        private string _cusName = "";
        private string _cusAddress = "";

        private string _lockUserMessage = "";

        private string _lockKey = "";

        private string _dynamicKey = "";

        private string _oneKey = "";

        /// <summary>
        /// Starts as the loopback address until a licence-check server is assigned through
        /// ServerIP.
        /// </summary>
        private string _serverIP = "127.0.0.1";

        private bool _IsDemo;

        private string _localMac = "";

        private string _IsVipOnly = "0";

        private bool _isBranchLeague;

        private bool _IsAreaOper;

        private bool _approval_mac_flag;

        private string _lockSerialNo = "";

        private bool _IsItemBatch;

        private string _dateFormat = "yyyy-MM-dd";

        private string _dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private string _numberFormat = "N2";

        private string _priceFormat = "N2";

        private string _amountFormat = "N2";

        private string _rateFormat = "N2";

        /// <summary>
        /// The permission string is made only of '0' characters until OperRight is set; this class
        /// neither validates its length nor interprets its positions.
        /// </summary>
        private string _OperRight = "000000000000000000000000";

        /// <summary>
        /// Stays 1 until RightDiscountRate is set; the property applies no range check.
        /// </summary>
        private decimal _RightDiscountRate = 1;

        /// <summary>
        /// Like _OperRight, this starts as all '0' characters and is stored unchecked through
        /// PriceRight.
        /// </summary>
        private string _PriceRight = "000000";

        private string _ItemClsDataGrant = "";

        private string _ItemBrandDataGrant = "";

        /// <summary>
        /// Starts as an empty string, not the space that the DataGrantType summary lists as meaning
        /// no restriction, so a comparison against a single space is false until a value is
        /// assigned.
        /// </summary>
        private string _DataGrantType = "";

        private bool _isSupVisible = false;

        private bool _sale_flag = false;

        /// <summary>
        /// Starts null, but the Sale_id getter reports it as an empty string.
        /// </summary>
        private string _sale_id = null;

        private bool super_grant_flag = false;

        /// <summary>
        /// 交易版本中文
        /// </summary>
        public string TradeVersion
        {
            // _tradeVersion is declared further down the class and starts as an empty string.
            get { return _tradeVersion; }
            set { _tradeVersion = value; }
        }

        /// <summary>
        /// 是否演示
        /// </summary>
        public bool IsDemo
        {
            get { return _IsDemo; }
            set { _IsDemo = value; }
        }

        /// <summary>
        /// 解密授权号码信息得到的锁类型是否为无狗
        /// </summary>
        public bool IsNoneDog { get; set; }
        


        /// <summary>
        /// 锁上的使用者信息
        /// </summary>
        /// <remarks>格式：
        /// 使用者名称
        /// 被授权使用的日时[YYYY-MM-DD]
        /// 终止使用的日时[YYYY-MM-DD]
        /// </remarks>
        public string LockUserMessage
        {
            get { return _lockUserMessage; }
            // Stored as given; ArrLockUser reads this value and splits it on tab characters.
            set { _lockUserMessage = value; }
        }



        /// <summary>
        /// 理论上的信息
        /// </summary>
        /// <remarks>
        /// 锁口令 + 软件名称 + 使用者
        /// </remarks>
        public string LockKey
        {
            get { return _lockKey; }
            set { _lockKey = value; }
        }



        /// <summary>
        /// 动态密钥
        /// </summary>
        /// <remarks>
        /// 用于检查是否在安装时盘串了狗
        /// </remarks>
        public string DynamicKey
        {
            get { return _dynamicKey; }
            set { _dynamicKey = value; }
        }


        /// <summary>
        /// 锁口令
        /// </summary>
        public string OneKey
        {
            get { return _oneKey; }
            set { _oneKey = value; }
        }

        /// <summary>
        /// 狗序列号
        /// </summary>
        public string LockSerialNo
        {
            get { return _lockSerialNo; }
            set { _lockSerialNo = value; }
        }



        /// <summary>
        /// 授权检查的服务器地址
        /// </summary>
        public string ServerIP
        {
            get { return _serverIP; }
            set { _serverIP = value; }
        }

        /// <summary>
        /// 是否允许MAC锁
        /// </summary>
        public bool Approval_mac_flag
        {
            get { return _approval_mac_flag; }
            set { _approval_mac_flag = value; }
        }


        /// <summary>
        /// MAC地址
        /// </summary>
        public string LocalMac
        {
            get { return _localMac; }
            set { _localMac = value; }
        }

        /// <summary>
        /// 已授权用户信息
        /// </summary>
        public string[] ArrLockUser
        {
            // The message is split on tab characters, so A, B and C separated by tabs give three
            // entries in that order. An empty message gives one empty entry, and a null message
            // set through LockUserMessage makes this getter throw NullReferenceException.
            get { return _lockUserMessage.Split('\t'); }
        }



        /// <summary>
        /// 用户guid
        /// </summary>
        public string OperGuid
        {
            get
            {
                return _OperGuid;
            }
            set
            {
                _OperGuid = value;
            }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string OperId
        {
            get
            {
                return _OperId;
            }
            set
            {
                _OperId = value;
            }
        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string OperName
        {
            get
            {
                return _OperName;
            }
            set
            {
                _OperName = value;
            }
        }



        /// <summary>
        /// 手机
        /// </summary>
        public string OperMobile
        {
            get
            {
                return _OperMobile;
            }
            set
            {
                _OperMobile = value;
            }
        }



        /// <summary>
        /// 商品类别授权
        /// </summary>
        public string RightItemClsNo
        {
            get
            {
                return _RightItemClsNo;
            }
            set
            {
                _RightItemClsNo = value;
            }
        }



        /// <summary>
        /// 柜组标志
        /// </summary>
        public string CashierFlag
        {
            get
            {
                return _cashierFlag;
            }
            set
            {
                _cashierFlag = value;
            }
        }

        /// <summary>
        /// 可开销售领用单
        /// </summary>
        public bool Sale_flag
        {
            get
            {
                return _sale_flag;
            }
            set
            {
                _sale_flag = value;
            }
        }

        /// <summary>
        /// 销售类型
        /// </summary>
        public string Sale_id
        {
            get
            {
                // A null backing value, including the initial one, comes back as an empty string,
                // so this getter never returns null.
                return _sale_id == null ? "" : _sale_id;
            }
            set
            {
                _sale_id = value;
            }
        }

        /// <summary>
        /// 拥有超级权限
        /// </summary>
        public bool SuperGrant_flag
        {
            get
            {
                return super_grant_flag;
            }
            set
            {
                super_grant_flag = value;
            }
        }

        /// <summary>
        /// 区域供应链操作员
        /// </summary>
        public bool IsAreaOper
        {
            get
            {
                return _IsAreaOper;
            }
            set
            {
                _IsAreaOper = value;
            }
        }

        /// <summary>
        /// 数据授权类型 1仅限数据范围授权用 2仅限品类或品牌授权 space不限制
        /// </summary>
        public string DataGrantType
        {
            get { return _DataGrantType; }
            set { _DataGrantType = value; }
        }

        /// <summary>
        /// 是否启用商品批次
        /// </summary>
        public bool IsItemBatch
        {
            get { return _IsItemBatch; }
            set { _IsItemBatch = value; }
        }

        /// <summary>
        /// 系统当前时间
        /// </summary>
        public string SysNewDate
        {
            get { return _SysNewDate; }
            set { _SysNewDate = value; }
        }
        /// <summary>
        /// This public field backs SysNewDate, so code can change it without going through the
        /// property; it starts empty.
        /// </summary>
        public string _SysNewDate = string.Empty;

        /// <summary>
        /// 登录机构
        /// </summary>
        public string LoginBranchNo
        {
            get { return _LoginBranchNo; }
            set { _LoginBranchNo = value; }
        }

        /// <summary>
        /// 登录机构名称
        /// </summary>
        public string LoginBranchName
        {
            get { return _LoginBranchName; }
            set { _LoginBranchName = value; }
        }

        /// <summary>
        /// 所属总部
        /// </summary>
        public string BranchHeader
        {
            get { return _BranchHeader; }
            set { _BranchHeader = value; }
        }

        /// <summary>
        /// 是否加盟店参与销售
        /// </summary>
        public bool IsBranchLeague
        {
            get { return _isBranchLeague; }
            set { _isBranchLeague = value; }
        }

        /// <summary>
        /// 是否可以查看上级机构首批数据
        /// </summary>
        public bool IsSupVisible
        {
            get { return _isSupVisible; }
            set { _isSupVisible = value; }
        }

        /// <summary>
        /// 登录机构的上级机构号
        /// </summary>
        public string BranchUp
        {
            // Stored as given; nothing here ties it to LoginBranchNo or BranchHeader.
            get { return _BranchUp; }
            set { _BranchUp = value; }
        }

        /// <summary>
        /// StockNo and StockName both start empty and are stored unchecked.
        /// </summary>
        public string StockNo
        {
            get { return _StockNo; }
            set { _StockNo = value; }
        }

        public string StockName
        {
            get { return _StockName; }
            set { _StockName = value; }
        }

        /// <summary>
        /// 批发业务模式
        /// </summary>
        public string TradeType
        {
            get
            {
                // Starts as "0", matching the preset TradeType on LoginOperator; other values are
                // stored unchecked.
                return _TradeType;
            }
            set
            {
                _TradeType = value;
            }
        }

        /// <summary>
        /// 只进会员市场
        /// </summary>
        public string IsVipOnly
        {
            get
            {
                // This string flag starts at "0", whereas LoginOperator.IsVipOnly starts null.
                return _IsVipOnly;
            }
            set
            {
                _IsVipOnly = value;
            }
        }


        /// <summary>
        /// 单位名称，作为多单位接口的eShop系统参数
        /// </summary>
        /// <remarks>也可能需要作为eShop批发网站的补充信息使用</remarks>
        public string Cus_Name
        {
            get { return _cusName; }
            set { _cusName = value; }
        }


        /// <summary>
        /// 单位地址，作为多单位接口的eShop系统参数
        /// </summary>
        /// <remarks>也可能需要作为eShop批发网站的补充信息使用</remarks>
        public string Cus_Address
        {
            get { return _cusAddress; }
            set { _cusAddress = value; }
        }


        /// <summary>
        /// 日期显示格式
        /// </summary>
        public string DateFormat
        {
            get { return _dateFormat; }
            set
            {
                // The value is stored first and replaced only when its trimmed length is zero, so
                // "" or "   " becomes "yyyy-MM-dd" while " yyyy " is kept untrimmed. A null value
                // throws from Trim and leaves the field null.
                _dateFormat = value;
                if (_dateFormat.Trim().Length == 0)
                {
                    _dateFormat = "yyyy-MM-dd";
                }
            }
        }

        /// <summary>
        /// 日期时间显示格式
        /// </summary>
        public string DateTimeFormat
        {
            get
            {
                return _dateTimeFormat;
            }
            set
            {
                // Follows the same blank-input rule as DateFormat, falling back to "yyyy-MM-dd
                // HH:mm:ss".
                _dateTimeFormat = value;
                if (_dateTimeFormat.Trim().Length == 0)
                {
                    _dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
                }
            }
        }

        /// <summary>
        /// 数值显示格式
        /// </summary>
        public string NumberFormat
        {
            get
            {
                return _numberFormat;
            }
            set
            {
                // Follows the same rule as DateFormat; blank input falls back to the standard "N2"
                // numeric format, which shows two decimal places with group separators.
                _numberFormat = value;
                if (_numberFormat.Trim().Length == 0)
                {
                    _numberFormat = "N2";
                }
            }
        }

        /// <summary>
        /// 折扣显示格式
        /// </summary>
        public string RateFormat
        {
            get
            {
                return _rateFormat;
            }
            set
            {
                // Blank input falls back to "#,###,###,##0.0000" (grouped digits with four
                // decimals), not to the initial "N2". The rate format after a blank assignment
                // therefore differs from the one before any assignment.
                _rateFormat = value;
                if (_rateFormat.Trim().Length == 0)
                {
                    _rateFormat = "#,###,###,##0.0000";
                }
            }
        }

        /// <summary>
        /// 价格显示格式
        /// </summary>
        public string PriceFormat
        {
            get
            {
                return _priceFormat;
            }
            set
            {
                // Blank input falls back to "N2", matching the initial value; AmountFormat below
                // follows the same rule.
                _priceFormat = value;
                if (_priceFormat.Trim().Length == 0)
                {
                    _priceFormat = "N2";
                }
            }
        }

        /// <summary>
        /// 金额显示格式
        /// </summary>
        public string AmountFormat
        {
            get
            {
                return _amountFormat;
            }
            set
            {
                _amountFormat = value;
                if (_amountFormat.Trim().Length == 0)
                {
                    _amountFormat = "N2";
                }
            }
        }

        /// <summary>
        /// 用户权限参数
        /// </summary>
        public string OperRight
        {
            get
            {
                return _OperRight;
            }
            set
            {
                _OperRight = value;
            }
        }

        /// <summary>
        /// 最低折扣率
        /// </summary>
        public decimal RightDiscountRate
        {
            get
            {
                return _RightDiscountRate;
            }
            set
            {
                _RightDiscountRate = value;
            }
        }

        /// <summary>
        /// 是否可以使用零售价作为批发价
        /// </summary>
        public string PriceRight
        {
            get { return _PriceRight; }
            set { _PriceRight = value; }
        }

        /// <summary>
        /// 区域供应链机构
        /// </summary>
        public string CBranchAearNo
        {
            get
            {
                // Both area fields start empty and are set independently; nothing links the number
                // to the name.
                return _CBranchAearNo;
            }
            set
            {
                _CBranchAearNo = value;
            }
        }

        /// <summary>
        /// 区域供应链机构
        /// </summary>
        public string CBranchAearName
        {
            get
            {
                return _CBranchAearName;
            }
            set
            {
                _CBranchAearName = value;
            }
        }

        /// <summary>
        /// 商品品类授权类型 A不限制 其他部参与该品类业务
        /// </summary>
        public string ItemClsDataGrant
        {
            // Starts empty rather than "A", the value the summary gives for no restriction; the
            // same holds for ItemBrandDataGrant.
            get { return _ItemClsDataGrant; }
            set { _ItemClsDataGrant = value; }
        }

        /// <summary>
        /// 商品品牌授权类型 A不限制 其他部参与该品牌业务
        /// </summary>
        public string ItemBrandDataGrant
        {
            get { return _ItemBrandDataGrant; }
            set { _ItemBrandDataGrant = value; }
        }

        /// <summary>
        /// 上层发送方式
        /// </summary>
        public string ConType
        {
            get
            {
                return _ConType;
            }
            set
            {
                _ConType = value;
            }
        }
        /// <summary>
        /// This public backing field for ConType starts empty; like _SysNewDate, it can be written
        /// directly.
        /// </summary>
        public string _ConType = string.Empty;
        /// <summary>
        /// 交易版本动态加载
        /// </summary>
        private string _tradeVersion = string.Empty;
        /// <summary>
        /// These auto-properties start null, unlike the string fields above that start empty, so
        /// string calls on them throw until they are assigned.
        /// </summary>
        public string WxSysCode { get; set; }
        public string WxUserCode { get; set; }
        public string WxUserState { get; set; }

        public bool AppLogin { get; set; }

        private string _mobile_grant = string.Empty;

        /// <summary>
        /// This lower-case property wraps a field that starts empty; the value is stored unchecked.
        /// </summary>
        public string mobile_grant 
        {
            get { return _mobile_grant; }
            set { _mobile_grant = value; }
        }
    }
}
