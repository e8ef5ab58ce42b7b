// Stand-in for System.Web.UI.HtmlControls.HtmlIframe (the server-side <iframe> of .NET Framework 4.5 and later), which
// Mono's System.Web does not have: a page class with a field of that type would not load on Mono. Compiled into part
// 007 itself, so that its pages bind to this class (the compiler prefers it to the framework's, warning CS0436); the
// markup declares the frame with this class's tag (Register Namespace="System.Web.UI.HtmlControls"), since Mono turns
// a plain <iframe runat="server"> into an HtmlGenericControl. Only the member the pages use: Src.
namespace System.Web.UI.HtmlControls
{
    /// <summary>
    /// A server-side &lt;iframe&gt; element; Src is its src attribute.
    /// </summary>
    public class HtmlIframe : HtmlContainerControl
    {
        public HtmlIframe() : base("iframe")
        {
        }

        public string Src
        {
            get { return Attributes["src"] ?? string.Empty; }
            set { Attributes["src"] = value; }
        }
    }
}
