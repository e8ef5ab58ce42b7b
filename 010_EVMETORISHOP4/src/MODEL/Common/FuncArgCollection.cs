using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ISHOP4.MODEL.Common
{
    /// <summary>
    /// 按规则生成编码的参数集：按名取参数，没有时新建；各段按加入顺序排列，Sort 后按顺序号排列
    /// </summary>
    public class FuncArgCollection : IEnumerable<FuncArg>
    {
        private List<FuncArg> _args = new List<FuncArg>();

        /// <summary>
        /// 名为 name 的参数，没有时新建并加到最后
        /// </summary>
        public FuncArg this[string name]
        {
            get
            {
                FuncArg arg = _args.FirstOrDefault(a => a.Name == name);
                if (arg == null)
                {
                    arg = new FuncArg(name);
                    _args.Add(arg);
                }
                return arg;
            }
        }

        /// <summary>
        /// 按顺序号排列各参数（顺序号相同的保持原来的先后）
        /// </summary>
        public void Sort()
        {
            _args = _args.OrderBy(a => a.Id).ToList();
        }

        public IEnumerator<FuncArg> GetEnumerator()
        {
            return _args.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
