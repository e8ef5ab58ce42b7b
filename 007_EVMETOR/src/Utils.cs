/*
 * Static helpers for web pages: spotting MS Ajax partial postbacks by a request header, GZip
 * compression and decompression of byte arrays or Base64 strings, and replacing HTML character
 * entities in text with spaces.
 */
using System;
using System.Linq;
using System.Web;
using System.IO;
using System.IO.Compression;

public class Utils
{
    public static bool IsMsAjaxCallback(HttpRequest request)
    {
        // ASP.NET Ajax partial-postback requests carry the X-MicrosoftAjax header; a null request
        // returns false.
        return request != null && request.Headers["X-MicrosoftAjax"] != null;
    }

    public static byte[] Compress(byte[] data)
    {
        using (MemoryStream mStream = new MemoryStream())
        {
            using (GZipStream zipStream = new GZipStream(mStream, CompressionMode.Compress, true))
            {
                zipStream.Write(data, 0, data.Length);
                // Disposing the GZip stream writes its final block and footer, and ToArray before
                // that would return incomplete data; leaveOpen true keeps mStream usable after the
                // dispose.
                zipStream.Dispose();
                return mStream.ToArray();
            }
        }
    }

    public static byte[] Compress(string data)
    {
        // The string must be Base64: it is decoded to bytes and those bytes are compressed, not
        // the text itself.
        byte[] bytes = Convert.FromBase64String(data);
        return Compress(bytes);
    }

    public static byte[] Decompress(byte[] data)
    {
        using (MemoryStream mStream = new MemoryStream())
        {
            mStream.Write(data, 0, data.Length);
            mStream.Position = 0;        
            using (GZipStream zipStream2 = new GZipStream(mStream, CompressionMode.Decompress))
            {
                byte[] buffer = new byte[4096];
                int read;
                using (MemoryStream original = new MemoryStream())
                {
                    // Reads up to 4096 bytes at a time until Read returns 0, so output of any size
                    // is collected.
                    while ((read = zipStream2.Read(buffer, 0, buffer.Length)) > 0)
                        original.Write(buffer, 0, read);
                    return original.ToArray();
                }
            }            
        }        
    }

    public static byte[] Decompress(string data)
    {
        byte[] bytes = Convert.FromBase64String(data);
        return Decompress(bytes);
    }

    /// <summary>
    /// 解析HTMLEncode出现的不可见字符 
    /// </summary>
    /// <param name="sInput"></param>
    /// <returns></returns>
    public static string Escape(string sInput)
    {
        string sResult = " ";
        string inCode = string.Empty;
        // Each numeric entity '&#...;' is replaced, with all its repeats, by a space, and the
        // result is trimmed and scanned again, e.g. 'a&#160;b' becomes 'a b'.
        int intStart = sInput.IndexOf("&#");
        if (intStart >= 0)//当字符串中存在不可见字符&#XXX;格式的字符时，递归分拆字符串为两段，替换后重新拼接
        {
            int intEnd = sInput.IndexOf(";", intStart);
            inCode = sInput.Substring(intStart, (intEnd - intStart +1)).ToString().Trim();
            sResult = sInput.Replace(inCode, " ").ToString().Trim();

            return Escape(sResult);
        }

        //decode之后不可再使用HtmlDecode否则产生死循环
        //匹配verbatim文本，从而要将html字符替换为ascii码
        if (sInput.IndexOf("&nbsp;") >= 0)
        {
            // Named entities are first turned into numeric form so that the numeric pass replaces
            // them with a space too, e.g. 'x&lt;y' becomes 'x&#60;y' and then 'x y'.
            sResult = Escape(sInput.Replace("&nbsp;", "&#160;").ToString().Trim());
        }
        else if (sInput.IndexOf("&lt;") >= 0)
        {
            sResult = Escape(sInput.Replace("&lt;", "&#60;").ToString().Trim());
        }
        else if (sInput.IndexOf("&gt;") >= 0)
        {
            sResult = Escape(sInput.Replace("&gt;", "&#62;").ToString().Trim());
        }
        else if (sInput.IndexOf("&amp;") >= 0)
        {
            sResult = Escape(sInput.Replace("&amp;", "&#38;").ToString().Trim());
        }
        else if (sInput.IndexOf("&quot;") >= 0)
        {
            sResult = Escape(sInput.Replace("&quot;", "&#34;").ToString().Trim());
        }
        else
        {
            // Once no entities are left, the input is returned trimmed.
            sResult = sInput.Trim().ToString();
        }

        return sResult;
    }
}
