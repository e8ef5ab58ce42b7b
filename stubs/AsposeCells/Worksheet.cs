// Stand-in for Aspose.Cells.WorksheetCollection, Worksheet, Style and Font (Aspose.Cells is a paid library that is not
// used here): only the members the pages call, over the sheets and fonts of the NPOI workbook that Workbook holds.
namespace Aspose.Cells
{
    public class WorksheetCollection
    {
        private readonly Workbook _workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            _workbook = workbook;
        }

        public Worksheet this[int index]
        {
            get { return new Worksheet(_workbook, index); }
        }
    }

    public class Worksheet
    {
        private readonly Workbook _workbook;
        private readonly int _index;

        internal Worksheet(Workbook workbook, int index)
        {
            _workbook = workbook;
            _index = index;
        }

        /// <summary>
        /// The sheet's name on its tab.
        /// </summary>
        public string Name
        {
            get { return _workbook.Book.GetSheetName(_index); }
            set { _workbook.Book.SetSheetName(_index, value); }
        }

        public Cells Cells
        {
            get { return new Cells(_workbook.Book.GetSheetAt(_index)); }
        }
    }

    public class Style
    {
        internal Style(Font font)
        {
            Font = font;
        }

        public Font Font { get; }
    }

    public class Font
    {
        public string Name { get; set; }
    }
}
