/*
 * Holds the branches an operator is granted, together with an all-branches flag, and reshapes that
 * list by reflection into other forms: new objects of a caller-chosen type, a comma-joined
 * condition string, or one property's values as strings. Each of these methods looks up property
 * names on the runtime type of the first list element and returns an empty result when the list is
 * empty. None of them read IsAllBranch, so callers decide whether the list applies at all.
 */
using EVMETOR.ESHOP5.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 数据机构权限
    /// </summary>
    public class GrantBranch {
        /// <summary>
        /// 授权机构集合
        /// </summary>
        private List<t_bd_branch_info> _grantBranchList = new List<t_bd_branch_info>();

        /// <summary>
        /// 是否为全授权
        /// </summary>
        private bool _isAllBranch;
        public bool IsAllBranch {
            get { return _isAllBranch; }
            set { _isAllBranch = value; }
        }

        /// <summary>
        /// 授权机构集合
        /// </summary>
        public List<t_bd_branch_info> GrantBranchList {
            get { return _grantBranchList; }
            set { _grantBranchList = value; }
        }


        /// <summary>
        /// 获取授权机构集合
        /// </summary>
        public List<T> GrantBranchListT<T>() {
            // Returning here also skips the property-name check, so a mismatched T goes unnoticed
            // while the list is empty.
            if (!_grantBranchList.Any()) return new List<T>();
            Type tOperator = typeof(T);
            Type operatorInfo = _grantBranchList[0].GetType();

            // Each public property of T must exist by name on the element type, or
            // ArgumentNullException carrying that name is thrown before any object is built; only
            // names are checked, so a type mismatch surfaces later from SetValue.
            foreach (var property1 in tOperator.GetProperties()) {
                var property2 = operatorInfo.GetProperty(property1.Name);

                if (property2 == null) {
                    throw new ArgumentNullException(property1.Name);
                }
            }

            var result = new List<T>();
            foreach (var item in _grantBranchList) {
                Type type = item.GetType();
                // T needs a public parameterless constructor for Activator.CreateInstance<T>.
                T operInfo = Activator.CreateInstance<T>();

                foreach (var property1 in tOperator.GetProperties()) {
                    PropertyInfo property2 = type.GetProperty(property1.Name);

                    property1.SetValue(operInfo, property2.GetValue(item, null), null);
                }

                result.Add(operInfo);
            }
            return result;
        }

        /// <summary>
        /// 授权机构集合条件字符串
        /// </summary>
        public string GrantBranchConditionStr(string format, string filedName) {
            if (string.IsNullOrEmpty(filedName) || !_grantBranchList.Any()) return string.Empty;

            // With the default format, branch numbers "001 " and "002" become "'001','002'": each
            // value is trimmed and formatted with a trailing comma, and TrimEnd then removes the
            // last comma along with any other trailing commas.
            if (string.IsNullOrEmpty(format)) {
                format = "'{0}',";
            } else {
                format += ",";
            }

            Type operatorInfo = _grantBranchList[0].GetType();
            PropertyInfo property = operatorInfo.GetProperty(filedName);
            if (property == null) {
                throw new ArgumentNullException(filedName);
            }


            StringBuilder builder = new StringBuilder();
            foreach (var item in _grantBranchList) {
                Type type = item.GetType();
                builder.AppendFormat(format, type.GetProperty(filedName).GetValue(item, null).ToString().Trim());
            }

            return builder.ToString().TrimEnd(',');
        }

        /// <summary>
        /// 授权机构集合属性List<string>
        /// </summary>
        public List<string> GrantBranchFiledList(string filedName) {
            if (string.IsNullOrEmpty(filedName) || !_grantBranchList.Any()) return new List<string>();

            Type operatorInfo = _grantBranchList[0].GetType();
            PropertyInfo property = operatorInfo.GetProperty(filedName);
            if (property == null) {
                throw new ArgumentNullException(filedName);
            }


            // List order is preserved and duplicate values are kept.
            List<string> filedList = new List<string>();
            foreach (var item in _grantBranchList) {
                Type type = item.GetType();
                filedList.Add(type.GetProperty(filedName).GetValue(item, null).ToString().Trim());
            }
            return filedList;
        }

        /// <summary>
        /// 授权机构集合机构编码
        /// </summary>
        public List<string> GrantBranchNoList() {
            // Throws ArgumentNullException if the element type has no branch_no property.
            return GrantBranchFiledList("branch_no");
        }
    }
}
