using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// A browser on the started site's WebForms pages: the operator cookie (Site.OperatorCookie), the main frame as
    /// Referer, ?menuId= on the first GET, then post-backs of the page's form with every field the page rendered
    /// (its hidden view state included) and the changes a test makes. Cookies (the session) are kept between requests.
    /// </summary>
    internal class PageClient
    {
        private readonly HttpClient _client;
        private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

        public PageClient(string operId = "1001", string branchNo = "0000")
        {
            var cookies = new CookieContainer();
            foreach (var pair in Site.OperatorCookie(operId, branchNo).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                cookies.Add(new Uri(Site.Url), new Cookie(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
            }
            _client = new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromMinutes(3) };
        }

        /// <summary>The address of the last answer.</summary>
        public string Url { get; private set; }

        public HttpStatusCode Status { get; private set; }

        /// <summary>The Location header of a redirect, else null.</summary>
        public string Location { get; private set; }

        public string Html { get; private set; }

        /// <summary>GETs a page as the main frame opens it: frame Referer, menuId appended when given.</summary>
        public PageClient Open(string path, string menuId = null, string referer = null)
        {
            string url = Site.Url + "/" + path.TrimStart('/');
            if (menuId != null)
                url += (url.Contains("?") ? "&" : "?") + "menuId=" + Uri.EscapeDataString(menuId);
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Referrer = new Uri(referer ?? Site.Url + "/MainPage/MainFrame.aspx");
            return Send(request);
        }

        /// <summary>Sets a form field for the next post-back; id is the control's ID (the end of the field's name).</summary>
        public PageClient Set(string id, string value)
        {
            _changes[NameOf(id) ?? id] = value;
            return this;
        }

        /// <summary>Posts the form back as a click on the submit button (or input type=submit/image) with this ID.</summary>
        public PageClient Click(string buttonId)
        {
            string name = NameOf(buttonId) ?? throw new Exception("no field " + buttonId + " on " + Url + "\n" + Text);
            var fields = Form();
            fields[name] = Value(name) ?? "";
            return Post(fields);
        }

        /// <summary>Posts the form back as __doPostBack(target, argument) does; target is the control's ID or UniqueID.</summary>
        public PageClient PostBack(string targetId, string argument = "")
        {
            var fields = Form();
            string uniqueId = targetId;
            var match = Regex.Match(WebUtility.HtmlDecode(Html), @"__doPostBack\(\s*'([^']*\$)?" + Regex.Escape(targetId) + "'");
            if (match.Success)
                uniqueId = match.Groups[1].Value + targetId;
            else if (NameOf(targetId) != null)
                uniqueId = NameOf(targetId);
            fields["__EVENTTARGET"] = uniqueId;
            fields["__EVENTARGUMENT"] = argument;
            return Post(fields);
        }

        /// <summary>The form's fields as a browser would post them (no submit buttons), with the tests' changes.</summary>
        public Dictionary<string, string> Form()
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = input.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file" || Attr(tag, "disabled") != null)
                    continue;
                if ((type == "checkbox" || type == "radio") && Attr(tag, "checked") == null)
                    continue;
                fields[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match select in Regex.Matches(Html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(select.Groups[1].Value, "name");
                if (name == null)
                    continue;
                var options = Regex.Matches(select.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value).ToList();
                string chosen = options.FirstOrDefault(o => Attr(o, "selected") != null) ?? options.FirstOrDefault();
                if (chosen != null)
                    fields[name] = WebUtility.HtmlDecode(Attr(chosen, "value") ?? "");
            }
            foreach (Match area in Regex.Matches(Html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(area.Groups[1].Value, "name");
                if (name != null)
                    fields[name] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            }
            foreach (var change in _changes)
                fields[change.Key] = change.Value;
            return fields;
        }

        /// <summary>The value the page rendered for a field (by ID), or null.</summary>
        public string Value(string id)
        {
            string name = NameOf(id);
            if (name == null)
                return null;
            var tag = Regex.Match(Html, @"<input\b[^>]*\bname=""" + Regex.Escape(name) + @"""[^>]*>", RegexOptions.IgnoreCase);
            if (tag.Success)
                return WebUtility.HtmlDecode(Attr(tag.Value, "value") ?? "");
            string value;
            return Form().TryGetValue(name, out value) ? value : null;
        }

        /// <summary>The messages of the alert('...') calls in the page's scripts.</summary>
        public List<string> Alerts
        {
            get { return Regex.Matches(Html, @"alert\(\s*['""](.*?)['""]\s*\)").Cast<Match>().Select(m => Regex.Unescape(m.Groups[1].Value)).ToList(); }
        }

        /// <summary>The rows (cell texts) of the table with this id (or whose id ends with _id), header row left out.</summary>
        public List<string[]> Rows(string tableId)
        {
            var table = Regex.Match(Html, @"<table\b[^>]*\bid=""([^""]*_)?" + Regex.Escape(tableId) + @"""[^>]*>(.*?)</table>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!table.Success)
                throw new Exception("no table " + tableId + " on " + Url + "\n" + Text);
            var rows = new List<string[]>();
            foreach (Match row in Regex.Matches(table.Groups[2].Value, @"<tr\b[^>]*>(.*?)</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                if (Regex.IsMatch(row.Groups[1].Value, @"<th\b", RegexOptions.IgnoreCase))
                    continue;
                rows.Add(Regex.Matches(row.Groups[1].Value, @"<td\b[^>]*>(.*?)</td>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>()
                    .Select(c => CellText(c.Groups[1].Value)).ToArray());
            }
            return rows;
        }

        /// <summary>The page as text, tags left out (for failure messages and searches).</summary>
        public string Text
        {
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html ?? "", @"<script\b.*?</script>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", " ")); }
        }

        private static string CellText(string html)
        {
            var input = Regex.Match(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase);
            string text = input.Success && Regex.Replace(html, "<[^>]*>", "").Trim() == "" ? Attr(input.Value, "value") ?? "" : Regex.Replace(html, "<[^>]*>", "");
            return WebUtility.HtmlDecode(text).Replace('\u00a0', ' ').Trim();
        }

        /// <summary>Posts the form back as a click on the button with this ID, with a file in the file field fileId
        /// (multipart/form-data, as a browser sends an upload).</summary>
        public PageClient Upload(string fileId, string fileName, byte[] content, string buttonId)
        {
            string fieldName = NameOf(fileId) ?? throw new Exception("no field " + fileId + " on " + Url + "\n" + Text);
            string button = NameOf(buttonId) ?? throw new Exception("no field " + buttonId + " on " + Url + "\n" + Text);
            var fields = Form();
            fields[button] = Value(button) ?? "";
            var multipart = new MultipartFormDataContent();
            foreach (var field in fields)
                multipart.Add(new StringContent(field.Value), field.Key);
            multipart.Add(new ByteArrayContent(content), fieldName, fileName);
            var form = Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            string action = form.Success ? WebUtility.HtmlDecode(Attr(form.Value, "action") ?? "") : "";
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), action == "" ? Url : action));
            request.Headers.Referrer = new Uri(Url);
            request.Content = multipart;
            _changes.Clear();
            return Send(request);
        }

        private PageClient Post(Dictionary<string, string> fields)
        {
            var form = Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            string action = form.Success ? WebUtility.HtmlDecode(Attr(form.Value, "action") ?? "") : "";
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), action == "" ? Url : action));
            request.Headers.Referrer = new Uri(Url);
            request.Content = new FormUrlEncodedContent(fields);
            _changes.Clear();
            return Send(request);
        }

        private PageClient Send(HttpRequestMessage request)
        {
            var response = _client.SendAsync(request).Result;
            Url = request.RequestUri.ToString();
            Status = response.StatusCode;
            Location = response.Headers.Location?.ToString();
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }

        /// <summary>The name of the form field whose name is id or ends with $id.</summary>
        private string NameOf(string id)
        {
            foreach (Match tag in Regex.Matches(Html ?? "", @"<(input|select|textarea|button)\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(tag.Value, "name");
                if (name != null && (name == id || name.EndsWith("$" + id)))
                    return name;
            }
            return null;
        }

        private static string Attr(string tag, string attribute)
        {
            var m = Regex.Match(tag, @"\b" + attribute + @"\s*=\s*(""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            if (m.Success)
                return m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
            return Regex.IsMatch(tag, @"\s" + attribute + @"(\s|/?>)", RegexOptions.IgnoreCase) ? "" : null;
        }

        /// <summary>Posts the form back as a click on the button with this ID, sending a file in the file input fileId
        /// (multipart/form-data, as a browser posts a form with a file).</summary>
        public PageClient Upload(string buttonId, string fileId, string fileName, byte[] content)
        {
            string name = NameOf(buttonId) ?? throw new Exception("no field " + buttonId + " on " + Url + "\n" + Text);
            string fileField = NameOf(fileId) ?? throw new Exception("no file field " + fileId + " on " + Url);
            var fields = Form();
            fields[name] = Value(name) ?? "";
            var form = new MultipartFormDataContent();
            foreach (var field in fields)
                form.Add(new StringContent(field.Value), field.Key);
            form.Add(new ByteArrayContent(content), fileField, fileName);
            var action = Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            string target = action.Success ? WebUtility.HtmlDecode(Attr(action.Value, "action") ?? "") : "";
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), target == "" ? Url : target)) { Content = form };
            request.Headers.Referrer = new Uri(Url);
            _changes.Clear();
            return Send(request);
        }
    }
}
