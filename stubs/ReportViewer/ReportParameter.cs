// Stand-in for Microsoft.Reporting.WebForms.ReportParameter (ReportViewer, a report renderer that is not served):
// the only member the pages use. A named report parameter with its values; the print page (RdlcDoc/ReportShow.aspx)
// shows them above the rows instead of rendering an RDLC report.
using System.Collections.Specialized;

namespace Microsoft.Reporting.WebForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection { value };
        }

        public string Name { get; set; }

        public StringCollection Values { get; }
    }
}
