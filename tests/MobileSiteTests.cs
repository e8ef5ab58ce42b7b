/*
 * Loads the built web assembly and keeps the types in the PhoneWeb2 namespace and below. From each
 * page class's namespace and name it derives the page's URL and the master it should use. It then
 * requests every page over HTTP and checks the HTML against the form and body placeholders that
 * the master's own fields declare. The second test reads the links in Index.html and checks that
 * they are exactly the Area/Main pages plus the report menu, and that each answers OK. Both tests
 * share the lazily loaded type list, so the assembly is loaded once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Over HTTP against the started site: the mobile site (PhoneWeb2). Its pages and masters
    /// are taken from the classes of the built EVMETOR.ESHOP5.Web.dll; the URL is the namespace's path under
    /// phoneweb2/, the case MobileAdm2 publishes (phoneweb2/Index.html).
    /// </summary>
    public class MobileSiteTests
    {
        /// <summary>
        /// UrlOf and the type filter both rely on every page namespace starting with this prefix.
        /// </summary>
        const string Ns = "EVMETOR.ESHOP5.Web.PhoneWeb2";

        /// <summary>
        /// Climbs from the test's base directory until the site's bin folder holds the assembly. If
        /// some types fail to load, the ones that did load are kept. Appending "." to both sides
        /// matches Ns and its sub-namespaces but not a sibling such as Ns + "X".
        /// </summary>
        static readonly Lazy<Type[]> Types = new Lazy<Type[]>(() =>
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory, dll;
            // Trimming the trailing separator makes each pass go up one folder. At the root
            // GetDirectoryName returns null, and the search ends with FileNotFoundException.
            while (!File.Exists(dll = Path.Combine(dir, "007_EVMETOR", "site", "bin", "EVMETOR.ESHOP5.Web.dll")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new FileNotFoundException("EVMETOR.ESHOP5.Web.dll");
            Type[] all;
            try { all = Assembly.LoadFrom(dll).GetTypes(); }
            catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
            return all.Where(t => t.Namespace != null && (t.Namespace + ".").StartsWith(Ns + ".")).ToArray();
        });

        /// <summary>
        /// Only direct subclasses of Page count. The base is compared by full name because the
        /// assembly is loaded with LoadFrom.
        /// </summary>
        static IEnumerable<Type> Pages => Types.Value.Where(t => t.BaseType.FullName == "System.Web.UI.Page");

        static string UrlOf(Type page)
        {
            // Example: a page RptMenu in Ns + ".Area.Rpt" gives "phoneweb2/Area/Rpt/RptMenu.aspx".
            // A page directly in Ns gives "phoneweb2/RptMenu.aspx".
            return "phoneweb2" + page.Namespace.Substring(Ns.Length).Replace('.', '/') + "/" + page.Name + ".aspx";
        }

        /// <summary>The master a page's folder implies.</summary>
        static Type MasterOf(Type page)
        {
            // The folder is the last namespace segment. Example: a page PoSheet in ".Area.Pur"
            // maps to Area.MSheetPage, but a page of the same name in ".Area.Main" maps to
            // MStandard.
            string folder = page.Namespace.Substring(page.Namespace.LastIndexOf('.') + 1);
            string name = folder == "Echart" ? "Area.Echart.Mechart"
                : folder == "Rpt" ? "Area.Rpt.MRpt"
                : folder != "Main" && page.Name.EndsWith("SheetQuery") ? "Area.MSheetQueryPage"
                : folder != "Main" && page.Name.EndsWith("Sheet") ? "Area.MSheetPage"
                : "MStandard";
            // Single throws when the master class is absent or present twice, so the test fails
            // instead of checking against the wrong master.
            return Types.Value.Single(t => t.FullName == Ns + "." + name);
        }

        /// <summary>The controls a master's code declares: field name and type name.</summary>
        static Dictionary<string, string> Controls(Type master)
        {
            // Only the master's own non-public instance fields are read, keyed by field name with
            // the short type name as value, for example "HtmlForm" or "ContentPlaceHolder".
            return master.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .ToDictionary(f => f.Name, f => f.FieldType.Name);
        }

        [Fact]
        public void Every_mobile_page_answers_on_its_master_with_the_masters_placeholders()
        {
            // These counts pin the reflected set, so a page or master added or lost fails here
            // before any request is made.
            Assert.Equal(5, Types.Value.Count(t => t.BaseType.FullName == "System.Web.UI.MasterPage"));
            Assert.Equal(112, Pages.Count());
            // the classes of one name in Area/Echart and Area/Rpt stay apart
            Assert.Contains(Pages, p => p.FullName == Ns + ".Area.Echart.RptItemQuery");
            Assert.Contains(Pages, p => p.FullName == Ns + ".Area.Rpt.RptItemQuery");

            // Faults from all pages are collected so that one run reports every failing page
            // rather than stopping at the first.
            var faults = new List<string>();
            foreach (Type page in Pages)
            {
                // no operator cookie: RightModule lets every phoneweb2 path through
                var response = Site.Send(HttpMethod.Get, UrlOf(page));
                string html = response.Text();
                // A page that does not answer 200 is recorded with its status code, and its markup
                // checks are skipped.
                if (response.StatusCode != HttpStatusCode.OK) { faults.Add(UrlOf(page) + ": " + (int)response.StatusCode); continue; }
                Type master = MasterOf(page);
                // Each expected entry is a regex. The title may have whitespace around the page
                // name.
                var expected = new List<string> { "<title>\\s*" + page.Name + "\\s*</title>" };
                var controls = Controls(master);
                foreach (var control in controls)
                {
                    // The form must post back to the page's own name, with the dot escaped for the
                    // regex.
                    if (control.Value == "HtmlForm")
                        expected.Add("<form method=\"post\" action=\"" + page.Name + "\\.aspx\"");
                    // head, style and scripts hold head elements and scripts; the others are regions of the body
                    else if (control.Value == "ContentPlaceHolder" && !new[] { "head", "style", "scripts" }.Contains(control.Key))
                        expected.Add("<div id=\"" + control.Key + "\">");
                }
                // A master without an HtmlForm field must not render any form.
                if (!controls.ContainsValue("HtmlForm") && html.Contains("<form"))
                    faults.Add(UrlOf(page) + ": a form on " + master.Name);
                faults.AddRange(expected.Where(e => !Regex.IsMatch(html, e)).Select(e => UrlOf(page) + " on " + master.Name + ": no " + e));
                // Markup that sets window.top.location is taken as a redirect to the login.
                if (html.Contains("window.top.location"))
                    faults.Add(UrlOf(page) + ": sent to the login");
            }
            Assert.Empty(faults);
        }

        [Fact]
        public void Index_html_links_the_home_tabs_and_the_report_menu()
        {
            var response = Site.Send(HttpMethod.Get, "phoneweb2/Index.html");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Each href is prefixed with phoneweb2/ so it compares directly with UrlOf results.
            var links = Regex.Matches(response.Text(), "<a href=\"([^\"]+)\"").Cast<Match>().Select(m => "phoneweb2/" + m.Groups[1].Value).ToList();

            // the home tabs are the pages of Area/Main
            var tabs = Pages.Where(p => p.Namespace == Ns + ".Area.Main").Select(UrlOf).ToList();
            // The sorted comparison ignores link order, but a duplicated or extra link still
            // fails.
            Assert.Equal(4, tabs.Count);
            Assert.Equal(tabs.Concat(new[] { "phoneweb2/Area/Rpt/RptMenu.aspx" }).OrderBy(u => u), links.OrderBy(u => u));
            // Every linked page is also requested and must answer OK.
            foreach (string link in links)
                Assert.Equal(HttpStatusCode.OK, Site.Send(HttpMethod.Get, link).StatusCode);
        }
    }
}
