/*
 * Reversible password encoding. Mask XORs each byte with a repeating key byte and a value from its
 * position. Because XOR undoes itself, the same Mask serves both Encrypt and Decrypt.
 */
using System;
using System.Text;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 操作员密码的存储格式（t_sys_operator.oper_pw）：UTF-8 字节逐位与密钥异或后转 Base64。
    /// 这是可逆的编码而不是安全的加密；同一明文总得到同一密文，登录时比较密文即可。
    /// </summary>
    public static partial class SIConverter
    {
        private static readonly byte[] CryptKey = Encoding.ASCII.GetBytes("ESHOP5");

        public static string Encrypt(string plain)
        {
            if (string.IsNullOrEmpty(plain))
                return string.Empty;
            return Convert.ToBase64String(Mask(Encoding.UTF8.GetBytes(plain)));
        }

        /// <summary>
        /// 不是 Encrypt 得到的字符串时返回空串
        /// </summary>
        public static string Decrypt(string cipher)
        {
            if (string.IsNullOrEmpty(cipher))
                return string.Empty;
            try
            {
                // Only bad Base64 is caught. Masked bytes that are not valid UTF-8 decode to
                // replacement characters instead of failing.
                return Encoding.UTF8.GetString(Mask(Convert.FromBase64String(cipher)));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Overwrites the array in place. The int result is cast back to byte, so only the low
        /// eight bits of i * 7 take effect.
        /// </summary>
        private static byte[] Mask(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] ^ CryptKey[i % CryptKey.Length] ^ (i * 7));
            return bytes;
        }
    }
}
