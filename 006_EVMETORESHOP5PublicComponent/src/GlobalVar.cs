/*
 * Holds one operator's session data: identity, branch and stock, permission strings, lock values,
 * Wx identifiers and display format strings. The class is marked Serializable so it can live in
 * session state that serializes objects. The constructor gives most string fields a non-null
 * default, so callers can read them without null checks unless a setter later stores null.
 * GlobalContext keeps one instance per session and copies most fields to and from a cookie. Fields
 * it does not copy, such as the formats, StockName, OperRight and the token data, return to their
 * defaults when the object is rebuilt from the cookie.
 */
using System;
using System.Runtime.Serialization.Formatters;
namespace EVMETOR.ESHOP5.PublicComponent
{
    /// <summary> 
    /// Description: 全局变量
    /// </summary>	
    [Serializable]
    public class GlobalVar
    {
        /// <summary>
        /// Numeric trade version codes; the TradeVersion property below stores a plain string, not
        /// this enum.
        /// </summary>
        public enum TradeVersions
        {
            BZB = 1,    //标准版
            MYYP = 2,   //面包云平台版
            HZYP = 3,
            XXSP = 4
        }

        /// <summary>
        /// GlobalContext.Gvar relies on these defaults: fields that the cookie lacks keep them
        /// after a rebuild.
        /// </summary>
        public GlobalVar()
        {
            this._OperId = "";
            this._OperGuid = "";
            this._OperName = "";
            this._OperMobile = "";
            this._RightItemClsNo = "";
            this._BranchUp = "";
            this._BranchHeader = "";
            this._cashierFlag = "";
            this._StockNo = "";
            this._StockName = "";
            this._TradeType = "0";
            this._LoginBranchNo = "";
            this._LoginBranchName = "";
            this._CryptKeyValue = "CRYPTKEY";   //加密用key
            this._MobileRight = "0000000";      //是否允许查看密文

            this._TryStockNo = "";
            this._TryStockName = "";

            this._CBranchAearNo = "";
            this._CBranchAearName = "";

            this._cusName = "";
            this._cusAddress = "";

            this._lockUserMessage = "";
            this._lockKey = "00000000";
            this._dynamicKey = "";
            this._oneKey = "";
            this._serverIP = "127.0.0.1";
            this._IsVipOnly = "0";
            this._lockSerialNo = "";

            this._dateFormat = "yyyy-MM-dd";
            this._dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            this._numberFormat = "N2";
            this._priceFormat = "N2";
            this._amountFormat = "N2";
            this._rateFormat = "N2";
            this._OperRight = "000000000000000000000000";
            // A rate of 1, which is also the fallback GlobalContext uses when the cookie holds
            // empty text.
            this._RightDiscountRate = 1;
            this._PriceRight = "000000";
            this._ItemClsDataGrant = "";
            this._ItemBrandDataGrant = "";
            this._DataGrantType = "";
            // new DateTime() is DateTime.MinValue, so the default business date reads "0001-01-01"
            // until something sets it.
            this._SysNewDate = new DateTime().ToString("yyyy-MM-dd");
            this.ConType = string.Empty;

            this._appCode = "ESHOPFZ5";
            this._yunVersion = "1.1.1.1";
            
            this._tradeVersion = string.Empty;
           
        }
        #region "公司自定义信息 不允许修改"

        /// <summary>
        /// Unlike the short name below, this value belongs to each instance and can be changed
        /// through its setter.
        /// </summary>
        private string _productName = "思迅eShop服装5管理系统";
        public string ProductName
        {
            get { return this._productName; }
            set { this._productName = value; }
        }
        /// <summary>
        /// Static with only a getter, so it is shared by all instances and cannot be changed from
        /// outside the class.
        /// </summary>
        private static string _productShortName = "eShop服装5";
        public static string ProductShortName
        {
            get { return _productShortName; }
        }
        private string _sysVerNo = "7";
        public string SysVerNo
        {
            get { return this._sysVerNo; }
            set { this._sysVerNo = value; }
        }

        #endregion


        #region 集约化网站公用变量
        private string _CryptKeyValue;
        public string CryptKeyValue
        {
            get { return this._CryptKeyValue; }
            set { this._CryptKeyValue = value; }
        }

        /// <summary>
        /// 系统的业务日期
        /// 新方法
        /// </summary>
        private string _SysNewDate;
        /// <summary>
        /// Kept as text in yyyy-MM-dd form from the constructor; the setter does not parse or check
        /// the value.
        /// </summary>
        public string SysNewDate
        {
            get { return this._SysNewDate; }
            set { this._SysNewDate = value; }
        }
        /// <summary>
        /// GlobalContext carries this flag in the cookie as "1" or "0".
        /// </summary>
        public bool IsNoneDog { get; set; }
        #endregion


        //卖场统一后添加DK
        private string _appCode;
        /// <summary>
        /// Read-only: the constructor fixes this value and there is no setter, which is also true
        /// of YunVersion below.
        /// </summary>
        public string AppCode
        {
            get
            {
                return this._appCode;
            }
        }
        private string _yunVersion;
        public string YunVersion
        {
            get
            {
                return this._yunVersion;
            }
        }

        #region "专卖锁用变量"
        private bool _IsDemo;
        public bool IsDemo
        {
            get { return this._IsDemo; }
            set { this._IsDemo = value; }
        }
        /// <summary>
        /// Holds tab-separated text that ArrLockUser splits into parts.
        /// </summary>
        private string _lockUserMessage;
        public string LockUserMessage
        {
            get { return this._lockUserMessage; }
            set { this._lockUserMessage = value; }
        }
        private string _lockKey;
        public string LockKey
        {
            get { return this._lockKey; }
            set { this._lockKey = value; }
        }
        private string _dynamicKey;
        public string DynamicKey
        {
            get { return this._dynamicKey; }
            set { this._dynamicKey = value; }
        }
        private string _oneKey;
        public string OneKey
        {
            get { return this._oneKey; }
            set { this._oneKey = value; }
        }
        private string _lockSerialNo;
        public string LockSerialNo
        {
            get { return this._lockSerialNo; }
            set { this._lockSerialNo = value; }
        }
        private string _serverIP;
        public string ServerIP
        {
            get { return this._serverIP; }
            set { this._serverIP = value; }
        }
        /// <summary>
        /// Splits again on each call and returns a new array. An empty message gives one empty
        /// element, for example "" becomes [""]. The message must not be null, because Split is
        /// called on it.
        /// </summary>
        public string[] ArrLockUser
        {
            get
            {
                return this._lockUserMessage.Split('\t');
            }
        }
        #endregion

        #region 登陆员员的相关信息
        private string _OperGuid;
        public string OperGuid
        {
            get { return this._OperGuid; }
            set { this._OperGuid = value; }
        }
        /// <summary>
        /// 登录单号，许可证服务的登录和在线刷新带上它
        /// </summary>
        public string LoginBillNo { get; set; } = "";
        private string _OperId;
        public string OperId
        {
            get { return this._OperId; }
            set { this._OperId = value; }
        }
        private string _OperName;
        public string OperName
        {
            get { return this._OperName; }
            set { this._OperName = value; }
        }
        private string _OperMobile;
        public string OperMobile
        {
            get { return this._OperMobile; }
            set { this._OperMobile = value; }
        }

        private string _ConType;
        public string ConType
        {
            get { return _ConType; }
            set { _ConType = value; }
        }

        #endregion

        #region "权限控制"
        /*  以下为用与权限控制之用   */
        private string _RightItemClsNo;
        public string RightItemClsNo
        {
            get { return this._RightItemClsNo; }
            set { this._RightItemClsNo = value; }
        }

        private string _cashierFlag;
        public string CashierFlag
        {
            get { return _cashierFlag; }
            set { _cashierFlag = value; }
        }
        private bool _sale_flag;
        /// <summary>
        /// 导购权限
        /// </summary>
        public bool Sale_flag
        {
            get { return this._sale_flag; }
            set { this._sale_flag = value; }
        }
        private string _sale_id;
        /// <summary>
        /// 导购员编号
        /// </summary>
        public string Sale_id
        {
            // A null backing value reads as empty, so Sale_id never returns null.
            get
            {
                return this._sale_id ?? "";
            }
            set { this._sale_id = value; }
        }



        private bool _IsAreaOper;
        /// <summary>
        /// 是否大区或总公司操作
        /// </summary>
        public bool IsAreaOper
        {
            get { return this._IsAreaOper; }
            set { this._IsAreaOper = value; }
        }

        private string _DataGrantType;
        public string DataGrantType
        {
            get { return this._DataGrantType; }
            set { this._DataGrantType = value; }
        }
        #endregion

        #region 登陆员的机构信息
        	private string _LoginBranchNo;
		public string LoginBranchNo
		{
			get{return this._LoginBranchNo;}
			set{this._LoginBranchNo = value;}
		}

		private string _LoginBranchName;
		public string LoginBranchName
		{
			get{return this._LoginBranchName;}
			set{this._LoginBranchName = value;}
		}

		private string _BranchUp;
		public string BranchUp
		{
			get{return this._BranchUp;}
			set{this._BranchUp = value;}
		}

		private string _BranchHeader;
		public string BranchHeader
		{
			get{return this._BranchHeader;}
			set{this._BranchHeader = value;}
		}

		private bool _isBranchLeague;
		public bool IsBranchLeague
		{
			get{return _isBranchLeague;}
			set{ _isBranchLeague = value;}
		}

		private bool _isSupVisible;
		public bool IsSupVisible
		{
			get{return _isSupVisible;}
			set{ _isSupVisible = value;}
		}
		#endregion

		#region 登陆员有关的其他信息
		private string _StockNo;
		public string StockNo
		{
			get{return this._StockNo;}
			set{this._StockNo = value;}
		}

		private string _StockName;
		public string StockName
		{
			get{return this._StockName;}
			set{this._StockName = value;}
		}

        private string _TryStockNo;
        public string TryStockNo
        {
            get { return this._TryStockNo; }
            set { this._TryStockNo = value; }
        }

        private string _TryStockName;
        public string TryStockName
        {
            get { return this._TryStockName; }
            set { this._TryStockName = value; }
        }

		//销售类型 0.零售 1.批发 2.两种都有
		private string _TradeType;
		/// <summary>
		/// Defaults to "0". GlobalContext copies it through the cookie unchanged, and nothing here
		/// checks it against the values listed above.
		/// </summary>
		public string TradeType
		{
			get{return this._TradeType;}
			set{this._TradeType = value;}
		}

		/// <summary>
		/// A string rather than a bool, so the cookie stores its text as it is instead of as a
		/// "1"/"0" flag; the default is "0".
		/// </summary>
		private string _IsVipOnly;
		public string IsVipOnly
		{
			get{return this._IsVipOnly; }
			set{this._IsVipOnly = value; }
		}

		#endregion

        #region "顾客"
        private string _cusName;
        public string Cus_Name
        {
            get { return this._cusName; }
            set { this._cusName = value; }
        }

        private string _cusAddress;
        public string Cus_Address
        {
            get { return this._cusAddress; }
            set { this._cusAddress = value; }
        }
        #endregion


        #region 通用业务公用变量
		private string _dateFormat;
		public string DateFormat
		{
			get{return this._dateFormat;}
			set
			{ 
				// A blank or all-whitespace value is replaced with yyyy-MM-dd, so the format is
				// never empty. The value must not be null, because Trim is called on it.
				this._dateFormat = value;
				if( this._dateFormat.Trim().Length == 0)
					this._dateFormat = "yyyy-MM-dd";
			}
		}

		private string _dateTimeFormat;
		public string DateTimeFormat
		{
			get{return this._dateTimeFormat;}
			set
			{ 
				// Same rule as DateFormat: blank input falls back to the full date-time pattern.
				this._dateTimeFormat = value;
				if( this._dateTimeFormat.Trim().Length == 0)
					this._dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
			}
		}

		private string _numberFormat;
		public string NumberFormat
		{
            get { return this._numberFormat; }
            set
            {
                // Same blank-to-default rule. N2 shows two decimals with group separators, for
                // example 1234.5 becomes "1,234.50" in an en-US culture.
                this._numberFormat = value;
                if (this._numberFormat.Trim().Length == 0)
                    this._numberFormat = "N2";
            }
		}

        private string _rateFormat;
        public string RateFormat
        {
            get { return this._rateFormat; }
            set
            {
                // Blank input falls back to #########0.0000 and not to the constructor's N2. A
                // rate of 0.5 would then print as 0.5000 instead of 0.50.
                this._rateFormat = value;
                if (this._rateFormat.Trim().Length == 0)
                    this._rateFormat = "#########0.0000";
            }
        }

		private string _priceFormat;
		public string PriceFormat
		{
            get { return this._priceFormat; }
            set
            {
                // Same blank-to-N2 rule as NumberFormat.
                this._priceFormat = value;
                if (this._priceFormat.Trim().Length == 0)
                    this._priceFormat = "N2";
            }
		}

		private string _amountFormat;
		public string AmountFormat
		{
            get { return this._amountFormat; }
            set
            {
                // Same blank-to-N2 rule as NumberFormat.
                this._amountFormat = value;
                if (this._amountFormat.Trim().Length == 0)
                    this._amountFormat = "N2";
            }
		}

		private string _OperRight;
		public string OperRight
		{
			get{return this._OperRight;}
			set{this._OperRight = value;}
		}

		/// <summary>
		/// GlobalContext writes this with ToString and reads it back with decimal.Parse; empty text
		/// becomes 1.
		/// </summary>
		private decimal _RightDiscountRate;
		public decimal RightDiscountRate
		{
			get{return this._RightDiscountRate;}
			set{this._RightDiscountRate = value;}
		}

		private string _PriceRight;
		public string PriceRight
		{
			get{return this._PriceRight;}
			set{this._PriceRight = value;}
		}

		private string _CBranchAearNo;
		public string CBranchAearNo
		{
			get{return this._CBranchAearNo;}
			set{this._CBranchAearNo = value;}
		}

		private string _CBranchAearName;
		public string CBranchAearName
		{
			get{return this._CBranchAearName;}
			set{this._CBranchAearName = value;}
		}
        
        private bool _IsItemBatch;
        /// <summary>
        /// 是否为批次商品的操作
        /// </summary>
        public bool IsItemBatch
        {
            get { return _IsItemBatch; }
            set { _IsItemBatch = value; }
        }
        /// <summary>
        /// When GlobalContext rebuilds the object, this is filled from the shared cache rather than
        /// the cookie; an empty string means no cached grant was found.
        /// </summary>
        private string _ItemClsDataGrant;
        public string ItemClsDataGrant
        {
            get { return this._ItemClsDataGrant; }
            set
            {
                this._ItemClsDataGrant = value;
            }
        }
        /// <summary>
        /// Filled the same way as ItemClsDataGrant, from the cache key with the brand suffix.
        /// </summary>
        private string _ItemBrandDataGrant;
        public string ItemBrandDataGrant
        {
            get { return this._ItemBrandDataGrant; }
            set
            {
                this._ItemBrandDataGrant = value;
            }
        }
		#endregion
        #region "超市模式"
        private bool _isSupermarketMode;
        /// <summary>
        /// 是否为超市模式
        /// </summary>
        public bool IsSupermarketMode
        {
            get { return _isSupermarketMode; }
            set { _isSupermarketMode = value; }
        }
        #endregion
        private bool _isProjectRole;
        public bool IsProjectRole
        {
            get { return this._isProjectRole; }
            set { this._isProjectRole = value; }
        }
        /// <summary>
        /// A plain string, empty by default; nothing ties its value to the TradeVersions enum.
        /// </summary>
        private string _tradeVersion;
        public string TradeVersion
        {
            get { return this._tradeVersion; }
            set { this._tradeVersion = value; }
        }
        /// <summary>
        /// 微信用的syscode
        /// </summary>
        public string WxSysCode { set; get; }

        /// <summary>
        /// 微信用的userCode
        /// </summary>
        public string WxUserCode { set; get; }
        /// <summary>
        /// Null when the cookie holds nothing for it, because GlobalContext maps empty text to
        /// null.
        /// </summary>
        public string WxUserState { set; get; }

        /// <summary>
        /// The token, its lifetime in seconds and its creation time are not written to the cookie,
        /// so they are lost when the object is rebuilt from it; nothing in this class checks
        /// expiry.
        /// </summary>
        public string WxdToken { get; set; }
        public long WxdTokenExpireInSeconds { get; set; }
        public DateTime? WxdTokenCreated { get; set; }
        /// <summary>
        /// Round-trips through the cookie as "1" or "0".
        /// </summary>
        public bool IsAppLogin { get; set; } //是否是APP端登录

        /// <summary>
        /// 移动端权限
        /// </summary>
        private string _MobileRight;
        /// <summary>
        /// Defaults to "0000000" and keeps that value when the cookie lacks the field.
        /// </summary>
        public string MobileRight
        {
            get { return this._MobileRight; }
            set { this._MobileRight = value; }
        }
    }
}
