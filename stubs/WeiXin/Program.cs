// Stand-in for the remote WeChat-side services that the WeiXin code of the program calls (the .example hosts):
//   - the shop registration service (system value ydgj_app_active_domain, default http://www.shopreg.example):
//     POST /WebApi/ShopReg/ {ShopCode, RedirectUri, ReportUri} -> {success, message, data: the shop code}
//     (WeiXinService.PostWeiXinConfiguration, api/WeiXin/PostConfig);
//   - the micro-shop platform (system value wxd_api_domain, default https://wxd.example/mall), as
//     OperGrantService.GetWxdToken uses it (api/WOrderPage/GetToken):
//     GET  .../OperAtion/C?operation=GetEecryptStr&str=X -> the "encrypted" X (here Base64url of X)
//     POST .../api/tokenauth/GetShopToken?ShopId=..&UserName=.. -> {success, result: {accessToken, expireInSeconds, ...}}
//   - the WeChat service (system value wx_service_domain, default http://www.shop-service.example):
//     POST /wx/api/ShopReg/bind {ShopCode, OperId, OperName} -> {State, Message, Data: the binding QR code content}
//     (WeiXinService.BindOperWeiXinUser, api/WeiXin/BindWeiXinUser);
//     GET  /wx/api/ShopReg/check?code=C -> {State, Message, Data: the operator id} for the WeChat scan-login code C
//     (Do.aspx, the page the WeChat side sends a scanning user back to): here C is the code that a binding QR content
//     of bind carries, which turns back into its operator; any other code is unknown (State false).
//   - the SMS provider (system value link_net_ref, seeded http://127.0.0.1:8092/sms/send?), in the request forms that
//     ProCode/Sms/SendOne.aspx sends for each provider (system value mess_supplier):
//     GET /sms/send?sn=..&pwd=<MD5 hex>&mobile=..&content=<UTF-8>&... (久宁短信) -> <string>message id</string> (XML),
//         or a negative code: -1 no account, -2 password not an MD5, -3 mobile number invalid, -4 no content;
//     GET /sms/send?username=<id>:<user>&password=..&to=..&content=<GB2312>&... (三三得玖) -> "OK:<message id>" or "ERROR:<reason>";
//     GET /sms/send?id=..&pwd=..&to=..&content=<GB2312>&time= (吉信通, 快易通) -> the count of messages sent, or a negative code
//     as above. A mobile number is 11 digits starting with 1; "to" may list several, comma separated.
//   - the NorvoPay payment application service (system value spayapply_domain, default http://apply.norvopay.example):
//     GET /Operation/CreateQrcode?no=..&product=..&custno=..&shopname=..&type=..&serialno=.. -> {success, message, data}
//     (JalviNoPayApply); a payment service is not rebuilt here: it approves no application (success false, no data).
//   - the Youzan open platform (system value yz_open_domain, default https://open.youzan.com), as YZSystemSettingNew.aspx
//     asks it for a shop's token:
//     POST /oauth/token client_id=..&client_secret=..&grant_type=silent&kdt_id=.. (form) -> {access_token, expires_in, scope},
//     the token derived from the app id, secret and shop id; a missing one, or another grant type, is refused (400).
// Every answer is computed from the request alone; nothing is stored. Listens on 127.0.0.1 only; the port is
// `--port N`, else the environment variable WEIXIN_PORT, else 8092.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var at = Array.IndexOf(args, "--port");
var portText = at >= 0 && at + 1 < args.Length ? args[at + 1] : Environment.GetEnvironmentVariable("WEIXIN_PORT");
var port = string.IsNullOrEmpty(portText) ? 8092 : int.Parse(portText);

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"WeiXin stand-in listening on http://127.0.0.1:{port}/");

while (true)
{
    var context = await listener.GetContextAsync();
    var request = context.Request;
    string body;
    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
        body = await reader.ReadToEndAsync();
    string path = request.Url?.AbsolutePath.TrimEnd('/') ?? "";
    int status = 200;
    string answer;
    try
    {
        answer = path.EndsWith("/sms/send", StringComparison.OrdinalIgnoreCase) ? Sms(request.Url?.Query ?? "")
            : Answer(request.HttpMethod, path, request.QueryString, body, $"http://{request.UserHostName}");
        if (answer == null) { status = 404; answer = "{\"success\":false,\"message\":\"no such service\"}"; }
    }
    catch (Exception ex) when (ex is JsonException or InvalidOperationException)
    {
        status = 400;
        answer = JsonSerializer.Serialize(new { success = false, message = "bad request: " + ex.Message });
    }
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url?.PathAndQuery} -> {status}");
    var bytes = Encoding.UTF8.GetBytes(answer);
    context.Response.StatusCode = status;
    context.Response.ContentType = answer.StartsWith('{') ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
    context.Response.ContentLength64 = bytes.Length;
    await context.Response.OutputStream.WriteAsync(bytes);
    context.Response.Close();
}

static string Answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, string self)
{
    bool post = method == "POST";
    if (post && path.EndsWith("/WebApi/ShopReg", StringComparison.OrdinalIgnoreCase))
    {
        var o = Parse(body);
        string shopCode = Str(o, "ShopCode"), reportUri = Str(o, "ReportUri");
        if (string.IsNullOrEmpty(reportUri))
            return JsonSerializer.Serialize(new { success = false, message = "ReportUri 不能为空", data = (string)null });
        // a known shop keeps its code; a new one gets a code derived from its callback address
        if (string.IsNullOrEmpty(shopCode)) shopCode = "WX" + Hash(reportUri)[..8];
        return JsonSerializer.Serialize(new { success = true, message = "", data = shopCode });
    }
    if (method == "GET" && path.EndsWith("/OperAtion/C", StringComparison.OrdinalIgnoreCase))
    {
        if (query["operation"] != "GetEecryptStr") return null;
        return B64(query["str"] ?? "");
    }
    if (post && path.EndsWith("/api/tokenauth/GetShopToken", StringComparison.OrdinalIgnoreCase))
    {
        string shopId = query["ShopId"], user = query["UserName"] ?? "";
        if (string.IsNullOrEmpty(shopId))
            return JsonSerializer.Serialize(new { success = false, error = "ShopId 不能为空", result = (object)null });
        string token = "wxd-" + Hash(shopId + "|" + user)[..32];
        return JsonSerializer.Serialize(new
        {
            success = true, error = (string)null, unAuthorizedRequest = false,
            result = new { accessToken = token, encryptedAccessToken = B64(token), simpleEncryptedAccessToken = B64(token), expireInSeconds = 7200 }
        });
    }
    if (post && path.EndsWith("/oauth/token", StringComparison.OrdinalIgnoreCase))
    {
        var form = System.Web.HttpUtility.ParseQueryString(body);
        string appId = form["client_id"], secret = form["client_secret"], shopId = form["kdt_id"];
        if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(shopId) || form["grant_type"] != "silent")
            throw new InvalidOperationException("client_id, client_secret, kdt_id and grant_type=silent are required");
        return JsonSerializer.Serialize(new { access_token = "yz" + Hash(appId + "|" + secret + "|" + shopId)[..30].ToLowerInvariant(), expires_in = 604800, scope = "" });
    }
    if (post && path.EndsWith("/wx/api/ShopReg/bind", StringComparison.OrdinalIgnoreCase))
    {
        var o = Parse(body);
        string shopCode = Str(o, "ShopCode"), operId = Str(o, "OperId");
        if (string.IsNullOrEmpty(shopCode) || string.IsNullOrEmpty(operId))
            return JsonSerializer.Serialize(new { State = false, Message = "ShopCode 与 OperId 不能为空", Data = (string)null });
        return JsonSerializer.Serialize(new { State = true, Message = "", Data = $"{self}/wx/bind?code={B64(shopCode + "|" + operId)}" });
    }
    if (method == "GET" && path.EndsWith("/wx/api/ShopReg/check", StringComparison.OrdinalIgnoreCase))
    {
        string code = query["code"] ?? "";
        string[] bound = UnB64(code)?.Split('|');
        if (bound == null || bound.Length != 2 || bound[0].Length == 0 || bound[1].Length == 0)
            return JsonSerializer.Serialize(new { State = false, Message = "code 无效或已过期", Data = (string)null });
        return JsonSerializer.Serialize(new { State = true, Message = "", Data = bound[1] });
    }
    if (method == "GET" && path.EndsWith("/Operation/CreateQrcode", StringComparison.OrdinalIgnoreCase))
    {
        string custNo = query["custno"] ?? "";
        return JsonSerializer.Serialize(new { success = false, message = $"支付申请未获批准（客户编号：{custNo}）", data = (string)null });
    }
    return null;
}

// The SMS provider's answer to one send request (see the top of the file).
static string Sms(string rawQuery)
{
    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    string raw = rawQuery.TrimStart('?');
    var utf8 = System.Web.HttpUtility.ParseQueryString(raw, Encoding.UTF8);
    bool jiuning = utf8["sn"] != null, sanSan = utf8["username"] != null;
    var query = jiuning ? utf8 : System.Web.HttpUtility.ParseQueryString(raw, Encoding.GetEncoding("gb2312"));
    string account = jiuning ? query["sn"] : sanSan ? query["username"] : query["id"];
    string password = jiuning ? query["pwd"] : sanSan ? query["password"] : query["pwd"];
    string[] mobiles = ((jiuning ? query["mobile"] : query["to"]) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    string content = query["content"] ?? "";
    int code = string.IsNullOrWhiteSpace(account) ? -1
        : jiuning && !System.Text.RegularExpressions.Regex.IsMatch(password ?? "", "^[0-9A-F]{32}$") ? -2
        : mobiles.Length == 0 || mobiles.Any(m => !System.Text.RegularExpressions.Regex.IsMatch(m, @"^1\d{10}$")) ? -3
        : content.Trim().Length == 0 ? -4 : 0;
    string id = code < 0 ? null : (Convert.ToUInt32(Hash(string.Join(",", mobiles) + "|" + content)[..7], 16) + 1).ToString();
    if (jiuning)
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<string xmlns=\"http://tempuri.org/\">" + (id ?? code.ToString()) + "</string>";
    if (sanSan)
        return id != null ? "OK:" + id : "ERROR:" + code switch { -1 => "account missing", -3 => "invalid mobile number", _ => "empty content" };
    return id != null ? mobiles.Length.ToString() : code.ToString();
}

static JsonObject Parse(string body) => JsonNode.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body) as JsonObject ?? new JsonObject();

static string Str(JsonObject o, string name) =>
    o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value?.ToString()?.Trim();

static string Hash(string s) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s)));

static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

// the text that B64 encoded, or null where s is not Base64url of UTF-8 text
static string UnB64(string s)
{
    try
    {
        string b = s.Replace('-', '+').Replace('_', '/');
        return new UTF8Encoding(false, true).GetString(Convert.FromBase64String(b.PadRight(b.Length + (4 - b.Length % 4) % 4, '=')));
    }
    catch (Exception ex) when (ex is FormatException or ArgumentException) { return null; }
}
