// Stand-in for Aspose.Cells.Workbook (Aspose.Cells is a paid library that is not used here): only the members the pages
// call. The workbook is an NPOI HSSFWorkbook (an Excel 97-2003 .xls file) that begins with one empty sheet.
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;

namespace Aspose.Cells
{
    public class Workbook
    {
        internal readonly HSSFWorkbook Book = new HSSFWorkbook();

        public Workbook()
        {
            Book.CreateSheet("Sheet1");
            Worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets { get; }

        /// <summary>
        /// The style every cell has unless it is given another: its font is the workbook's first font. Changes to the
        /// returned style count once it is assigned back.
        /// </summary>
        public Style DefaultStyle
        {
            get { return new Style(new Font { Name = Book.GetFontAt(0).FontName }); }
            set { Book.GetFontAt(0).FontName = value.Font.Name; }
        }

        /// <summary>
        /// Sends the workbook as the whole answer to the request, as a download named fileName, and ends the answer.
        /// </summary>
        public void Save(string fileName, FileFormatType fileFormatType, SaveType saveType, HttpResponse response)
        {
            byte[] data;
            using (var stream = new MemoryStream())
            {
                Book.Write(stream);
                data = stream.ToArray();
            }
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlPathEncode(fileName));
            response.BinaryWrite(data);
            response.End();
        }
    }

    /// <summary>
    /// The file formats Workbook.Save writes: Excel2003 is the binary .xls format.
    /// </summary>
    public enum FileFormatType
    {
        Excel2003
    }

    /// <summary>
    /// How Workbook.Save hands the file to the browser: OpenInExcel sends it as a download.
    /// </summary>
    public enum SaveType
    {
        OpenInExcel
    }
}
