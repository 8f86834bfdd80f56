/*
 * Each helper uses the HttpContext passed to it, except UploadFile, which maps its directory
 * through HttpContext.Current.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;

namespace TuanStu.Web
{
    /// <summary>
    /// 页面共用的Cookies、输入与上传处理
    /// </summary>
    public static class WebUtility
    {
        public static string GetCookies(HttpContext context, string name)
        {
            HttpCookie cookie = context.Request.Cookies[name];
            // Gives null when the request has no cookie of that name.
            return cookie == null ? null : cookie.Value;
        }

        public static void SetCookies(HttpContext context, string name, string value, int days)
        {
            HttpCookie cookie = new HttpCookie(name, value);
            // The expiry is relative to the server's local time; zero or negative days gives an
            // expiry that has already passed, so the browser drops the cookie.
            cookie.Expires = DateTime.Now.AddDays(days);
            context.Response.Cookies.Add(cookie);
        }

        //去掉首尾空白和HTML标签，截取到maxLength
        public static string InputText(string text, int maxLength)
        {
            // Trimming happens before tags are removed, so whitespace next to a removed tag stays:
            // " a <b>" becomes "a ". A null text throws.
            text = Regex.Replace(text.Trim(), "<[^>]*>", string.Empty);
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        //把上传的图片以新文件名存入directory，url为其地址；失败时tip为原因
        public static bool UploadFile(ref FileUpload upload, string directory, ref string url, ref string tip)
        {
            string extension = Path.GetExtension(upload.FileName).ToLowerInvariant();
            // Only the file name's extension is checked, lower-cased first so that .JPG passes.
            if (Array.IndexOf(new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }, extension) < 0)
            {
                tip = "只能上传jpg、png、gif或bmp图片";
                return false;
            }
            try
            {
                string folder = HttpContext.Current.Server.MapPath(directory);
                Directory.CreateDirectory(folder);
                // The stored name is a new Guid in N format (32 hex digits) plus the original
                // extension, so uploads do not reuse earlier names.
                string fileName = Guid.NewGuid().ToString("N") + extension;
                upload.SaveAs(Path.Combine(folder, fileName));
                url = VirtualPathUtility.AppendTrailingSlash(directory) + fileName;
            }
            catch (Exception e)
            {
                // Any failure while mapping the path, creating the folder or saving is reported
                // through tip. url is assigned only after SaveAs succeeds.
                tip = e.Message;
                return false;
            }
            return true;
        }
    }
}
