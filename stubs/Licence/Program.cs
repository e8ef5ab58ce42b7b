// Stand-in for the licence server that EVMETOR.ESHOP5.Common.LockOper asks (LoginSoftV2, OnlineRefreshSoftV2,
// GrantInfoSoftV2, ValueAddedFunV2). It ALWAYS REFUSES: every request, whatever its path or body, gets
// HTTP 200 with the JSON of a LockOperResult whose Code is 1 (Refused) and whose Message says why.
// Listens on 127.0.0.1 only; the port is `--port N`, else the environment variable LICENCE_PORT, else 8091.
using System.Net;
using System.Text;

var at = Array.IndexOf(args, "--port");
var portText = at >= 0 && at + 1 < args.Length ? args[at + 1] : Environment.GetEnvironmentVariable("LICENCE_PORT");
var port = string.IsNullOrEmpty(portText) ? 8091 : int.Parse(portText);

const string Refusal = "{\"Code\":1,\"Message\":\"许可证服务拒绝：本系统未取得使用授权！\",\"Data\":null}";
var body = Encoding.UTF8.GetBytes(Refusal);

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Licence stand-in (always refuses) listening on http://127.0.0.1:{port}/");

while (true)
{
    var context = await listener.GetContextAsync();
    using (var reader = new StreamReader(context.Request.InputStream))
        await reader.ReadToEndAsync();
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {context.Request.HttpMethod} {context.Request.Url?.AbsolutePath} -> refused");
    context.Response.StatusCode = 200;
    context.Response.ContentType = "application/json; charset=utf-8";
    context.Response.ContentLength64 = body.Length;
    await context.Response.OutputStream.WriteAsync(body);
    context.Response.Close();
}
