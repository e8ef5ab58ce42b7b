// Stand-in for AjaxPro's AjaxPro.AjaxHandlerFactory (AjaxPro.2.dll), registered in web.config for
// ajaxpro/*.ashx. GET core.ashx (prototype.ashx, converter.ashx) answers the client script; GET
// <Type>,<Assembly>.ashx answers the type's proxy script; POST <Type>,<Assembly>.ashx with header
// X-AjaxPro-Method invokes that [AjaxMethod] method with the JSON object of the body as its named
// arguments and answers {"value":...} or {"error":{"Message":...,"Type":...}}.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AjaxPro
{
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new AjaxHandler(Path.GetFileNameWithoutExtension(context.Request.FilePath));
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }
    }

    internal class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        private readonly string _name;

        public AjaxHandler(string name)
        {
            _name = name;
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            response.ContentEncoding = Encoding.UTF8;
            switch (_name.ToLowerInvariant())
            {
                case "core":
                    WriteScript(response, CoreScript());
                    return;
                case "prototype":
                case "converter":
                    // Unlike AjaxPro, which serves separate prototype and converter scripts, these
                    // give only a comment here. core.js must therefore hold all client code.
                    WriteScript(response, "/* AjaxPro stand-in: everything is in core.ashx */");
                    return;
            }

            Type type = Type.GetType(_name, false, true);
            if (type == null)
            {
                response.StatusCode = 404;
                return;
            }
            string method = context.Request.Headers["X-AjaxPro-Method"];
            if (string.IsNullOrEmpty(method))
            {
                WriteScript(response, ProxyScript(type));
                return;
            }

            response.ContentType = "application/json";
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            try
            {
                object value = Invoke(type, method, string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body));
                response.Write(JsonConvert.SerializeObject(new { value = value }));
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                response.Write(JsonConvert.SerializeObject(new { error = new { Message = inner.Message, Type = inner.GetType().FullName } }));
            }
        }

        private static object Invoke(Type type, string name, JObject args)
        {
            MethodInfo method = AjaxMethods(type).FirstOrDefault(m => m.Name == name);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, name);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                JToken token = args[p.Name];
                if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
                {
                    values[i] = p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                }
                else
                {
                    values[i] = token.ToObject(p.ParameterType);
                }
            }
            object target = method.IsStatic ? null : Activator.CreateInstance(type);
            return method.Invoke(target, values);
        }

        private static MethodInfo[] AjaxMethods(Type type)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.IsDefined(typeof(AjaxMethodAttribute), true)).ToArray();
        }

        private static void WriteScript(HttpResponse response, string script)
        {
            response.ContentType = "text/javascript";
            response.Write(script);
        }

        private static string CoreScript()
        {
            using (Stream stream = typeof(AjaxHandler).Assembly.GetManifestResourceStream("AjaxPro.core.js"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The proxy object of the type: one function per [AjaxMethod] method, named as in C#, taking
        /// the method's arguments and then an optional callback and context.
        /// </summary>
        private static string ProxyScript(Type type)
        {
            string name = type.FullName;
            string cls = name.Replace('.', '_') + "_class";
            StringBuilder sb = new StringBuilder();
            string[] parts = name.Split('.');
            for (int i = 1; i < parts.Length; i++)
            {
                string ns = string.Join(".", parts, 0, i);
                sb.AppendFormat("if (typeof {0} == 'undefined') {0} = {{}};\n", i == 1 ? "window." + ns : ns);
            }
            sb.AppendFormat("{0} = function() {{}};\n", cls);
            sb.AppendFormat("{0}.prototype = new AjaxPro.AjaxClass();\n", cls);
            sb.AppendFormat("{0}.prototype.url = {1};\n", cls,
                JsonConvert.SerializeObject(VirtualPathUtility.ToAbsolute("~/ajaxpro/" + Utility.TypeUrlName(type) + ".ashx")));
            foreach (MethodInfo method in AjaxMethods(type).GroupBy(m => m.Name).Select(g => g.First()))
            {
                string[] names = method.GetParameters().Select(p => p.Name).ToArray();
                sb.AppendFormat("{0}.prototype.{1} = function({2}) {{ return this.invoke({3}, {{{4}}}, Array.prototype.slice.call(arguments, {5})); }};\n",
                    cls, method.Name, string.Join(", ", names), JsonConvert.SerializeObject(method.Name),
                    string.Join(", ", names.Select(n => JsonConvert.SerializeObject(n) + ": " + n)), names.Length);
            }
            sb.AppendFormat("{0}{1} = new {2}();\n", parts.Length == 1 ? "window." : "", name, cls);
            return sb.ToString();
        }
    }
}
