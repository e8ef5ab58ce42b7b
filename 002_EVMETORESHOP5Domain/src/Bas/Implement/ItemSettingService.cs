/*
 * Reads per-item extension property switches from the system settings table. Each UsePropN looks
 * up setting item_pro_codeN through QueryByVarId and treats a first character of "1" as enabled.
 * When enabled, it returns the text from index 2 onward as the property's display name through the
 * ref argument. The six methods differ only in the key they read.
 */
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Bas.Implement
{
    public class ItemSettingService : IItemSettingService
    {
        /// <summary>
        /// Created in the constructor and used by every lookup, so each service instance owns its
        /// own repository.
        /// </summary>
        private EvmetorRepository _rep;

        public ItemSettingService()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 启用扩展类型1
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp1(ref string propName)
        {
            // Example: a value "1,Size" returns true and sets propName to "Size". "0,Size" returns
            // false and leaves propName as the caller passed it, and a missing row also returns
            // false.
            var sys = this.QueryByVarId("item_pro_code1");
            if (sys != null)
            {
                // An empty value makes Substring(0, 1) throw, and a null value throws on access.
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    // Index 1 is skipped. A value of exactly "1" throws here because start index 2
                    // exceeds its length, while a two-character value yields an empty name.
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }
        /// <summary>
        /// 启用扩展类型2
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp2(ref string propName)
        {
            var sys = this.QueryByVarId("item_pro_code2");
            if (sys != null)
            {
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }
        /// <summary>
        /// 启用扩展类型3
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp3(ref string propName)
        {
            var sys = this.QueryByVarId("item_pro_code3");
            if (sys != null)
            {
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }
        /// <summary>
        /// 启用扩展类型4
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp4(ref string propName)
        {
            var sys = this.QueryByVarId("item_pro_code4");
            if (sys != null)
            {
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }

        /// <summary>
        /// 启用扩展类型5
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp5(ref string propName)
        {
            var sys = this.QueryByVarId("item_pro_code5");
            if (sys != null)
            {
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }

        /// <summary>
        /// 启用扩展类型6
        /// </summary>
        /// <param name="propName">扩展类型名称</param>
        /// <returns></returns>
        public bool UseProp6(ref string propName)
        {
            var sys = this.QueryByVarId("item_pro_code6");
            if (sys != null)
            {
                bool isUse = sys.sys_var_value.Substring(0, 1) == "1";
                if (isUse)
                {
                    propName = sys.sys_var_value.Substring(2);
                }
                return isUse;
            }
            return false;
        }

        private t_sys_system QueryByVarId(string varId)
        {
            // FirstOrDefault takes one row when several share the id, and no ordering is given, so
            // duplicates resolve to whichever row the database returns first.
            return _rep.t_sys_system.FirstOrDefault(e => e.sys_var_id == varId);
        }
    }
}
