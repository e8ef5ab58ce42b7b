/*
 * Static file helpers: an MD5 hash of a file's contents, appending text to a file, zipping files,
 * deleting files, splitting names and paths by string search, formatting a byte count, and reading
 * a file as Base64. The zip helper is the one the Excel export uses to bundle its workbooks. The
 * path and name helpers work only on strings and do not touch the disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Common
{
    public static class FileOper
    {
        /// <summary>
        /// 获取文件的MD5值
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFileMD5(string path)
        {
            try
            {
                FileStream get_file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                MD5CryptoServiceProvider get_md5 = new MD5CryptoServiceProvider();
                byte[] hash_byte = get_md5.ComputeHash(get_file);
                // BitConverter.ToString writes uppercase hex pairs separated by dashes; removing
                // the dashes leaves the 16-byte hash as 32 uppercase hex digits.
                string resule = System.BitConverter.ToString(hash_byte);

                get_md5.Clear();
                get_file.Close();

                return resule.Replace("-", "");
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file, is rethrown as a plain Exception that
                // carries only the original message.
                throw new Exception("获取文件MD5值出错！" + ex.Message);
            }
        }

        /// <summary>
        /// 写文本文件
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="strBody"></param>
        public static void WriteLog(string fullPath, string strBody)
        {
            try
            {
                // The folder is taken up to the last backslash, so fullPath must contain one.
                // Without it Substring throws, and because the exception is swallowed, nothing is
                // written.
                string path = fullPath.Substring(0, fullPath.LastIndexOf("\\"));
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The text is appended without an added newline, and any error is silently
                // ignored.
                File.AppendAllText(fullPath, strBody);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="files">需要压缩的文件列表</param>
        /// <param name="fileName">压缩后的文件路径</param>
        public static void Compress(IList<string> files, string fileName)
        {
            // Create mode makes a new archive and fails if fileName already exists.
            using (var archive = System.IO.Compression.ZipFile.Open(fileName, System.IO.Compression.ZipArchiveMode.Create))
            {
                foreach (var item in files)
                {
                    // Each entry is named after the text following the last backslash, so folders
                    // are dropped; a path with no backslash keeps its full text as the entry name.
                    var ind = item.LastIndexOf("\\");
                    var n = item.Substring(ind + 1, item.Length - ind - 1);
                    archive.CreateEntryFromFile(item, n, System.IO.Compression.CompressionLevel.Fastest);
                }
            }
        }

        public static void DeleteFiles(IList<string> files)
        {
            // Missing files are skipped. The first IOException ends the loop, so files after it in
            // the list are not attempted; other exceptions propagate.
            try
            {
                foreach (var item in files)
                {
                    if (File.Exists(item))
                    {
                        File.Delete(item);
                    }
                }
            }
            // 忽略"文件已被其它进程占用"的情况
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// 获取文件的路径(不包含文件名)
        /// </summary>
        /// <param name="filePath">文件路径(相对/绝对)</param>
        /// <param name="spe">分隔符</param>
        /// <returns></returns>
        public static string GetFileDir(string filePath, string spe = "\\")
        {
            // Example: "a\b\c.txt" gives "a\b". A path with no separator comes back unchanged
            // rather than empty.
            var a = filePath.LastIndexOf(spe);//从字符最后出现的位置开始反向截取
            if (a == -1)
            {
                return filePath;
            }
            else
            {
                return filePath.Substring(0, a);//2 从指定位置截取指定长度字符串
            }
        }

        /// <summary>
        /// 获取文件的扩展名
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="returnContainPoint">是否包含小数点，默认不包含</param>
        /// <returns></returns>
        public static string GetFileExt(string fileName, bool returnContainPoint = false)
        {
            // spe moves the start past the dot when the dot is excluded. Example: "x.tar.gz" gives
            // "gz", or ".gz" with returnContainPoint; a name with no dot gives an empty string.
            var spe = returnContainPoint ? 0 : 1;
            var n = fileName.LastIndexOf(".");
            if (n > -1)
            {
                return fileName.Substring(n + spe, fileName.Length - n - spe);
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取文件名（不包括后缀）
        /// </summary>
        /// <param name="fileName">文件名或文件路径名</param>
        /// <returns></returns>
        public static string GetFileName(string fileName)
        {
            // Only forward slashes count as folder separators. Example: "a/b/c.d.txt" gives i = 7
            // and j = 3 and returns "c.d"; a name without a dot returns an empty string.
            int i = fileName.LastIndexOf(".");
            int j = fileName.LastIndexOf("/");
            if (i > -1)
            {
                return fileName.Substring(j + 1, i - j - 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string GetFileSize(int size)
        {
            //var fileSize为计算出的大小，单位为B
            var calcu = 0;
            // Integer division truncates at each step: 1536 gives "1KB" and 5 * 1048576 gives
            // "5MB". A negative size stays in bytes. Because size is an int, no input gets past
            // the GB branch.
            if ((size / 1024) < 1)
            {
                return size + "B";
            }
            calcu = size / 1024;
            if (calcu < 1024)
            {
                return calcu + "KB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "MB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "GB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "TB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "PB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "EB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "ZB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "YB";
            }
            calcu = calcu / 1024;
            if (calcu < 1024)
            {
                return calcu + "NB";
            }
            return calcu + "DB";
        }


        /// <summary>
        /// 将文件转换成Base64字符串
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFileBase64String(string path)
        {
            try
            {
                // The path is logged before the read. Any failure, including a missing file,
                // becomes a generic Exception that drops the original.
                Logger.Info(path);
                byte[] bytes = File.ReadAllBytes(path);
                return Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                throw new Exception("获取文件Base64失败");
            }
        }
    }
}
