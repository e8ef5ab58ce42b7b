/*
 * Deep copy by a JSON round trip. The result is deserialized as source's runtime type, so a
 * derived instance passed as its base type comes back derived.
 */
using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 对象深拷贝：经 JSON 序列化再反序列化为同一运行时类型，只复制可序列化的公共成员
    /// </summary>
    public static partial class SIConverter
    {
        public static T Clone<T>(T source)
        {
            if (source == null)
                return default(T);
            var json = JsonConvert.SerializeObject(source);
            return (T)JsonConvert.DeserializeObject(json, source.GetType());
        }
    }
}
