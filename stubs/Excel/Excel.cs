// Stand-in for Microsoft Excel's automation interface (Microsoft.Office.Interop.Excel and the two enums
// of Microsoft.Office.Core), which cannot be had here: no package serves it and Mono has no COM.
// It holds only the members that the report forms call, and hands the spreadsheet work to ClosedXML,
// so each form writes a real .xlsx.
// Charts live in memory only: ClosedXML cannot write them, so a saved report holds the chart's data
// cells but not the chart itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
    public enum MsoPresetTextEffect { msoTextEffect1 = 0 }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlRowCol { xlColumns = 2 }
    public enum XlPlacement { xlMoveAndSize = 1 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
            Workbooks.CloseAll();
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> open = new List<Workbook>();

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // Only Filename is used here; ReadOnly, Password and the other arguments are ignored,
            // whereas Excel applies them when it opens the file.
            var book = new Workbook(Filename.Replace('\\', Path.DirectorySeparatorChar));
            open.Add(book);
            return book;
        }

        internal void CloseAll()
        {
            foreach (var book in open.ToList()) book.Close(false);
            open.Clear();
        }
    }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        void Save();
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
        void Protect(object Password = null, object Structure = null, object Windows = null);
    }

    public class Workbook : _Workbook
    {
        private readonly string path;
        internal XLWorkbook Book;
        public Sheets Sheets { get; }

        internal Workbook(string path)
        {
            this.path = path;
            Book = new XLWorkbook(path);
            Sheets = new Sheets(this);
            // ClosedXML does not read charts: count each sheet's charts from its drawing part.
            using (var doc = SpreadsheetDocument.Open(path, false))
            {
                foreach (var sheet in doc.WorkbookPart.Workbook.Sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>())
                {
                    var part = (WorksheetPart)doc.WorkbookPart.GetPartById(sheet.Id);
                    int charts = part.DrawingsPart?.ChartParts.Count() ?? 0;
                    var ws = Sheets[sheet.Name.Value];
                    for (int i = 0; i < charts; i++) ws.Charts.Add(new ChartObject(ws));
                }
            }
        }

        public void Save()
        {
            Book.Save();
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (Book == null) return;
            // An omitted SaveChanges discards unsaved changes here without asking, whereas Excel
            // prompts the user when DisplayAlerts is on.
            if (SaveChanges is bool save && save) Book.Save();
            Book.Dispose();
            Book = null;
        }

        public void Protect(object Password = null, object Structure = null, object Windows = null)
        {
            var allowed = XLWorkbookProtectionElements.None;
            if (!(Structure is bool s && s)) allowed |= XLWorkbookProtectionElements.Structure;
            if (!(Windows is bool w && w)) allowed |= XLWorkbookProtectionElements.Windows;
            Book.Protect(Password as string, XLProtectionAlgorithm.Algorithm.SHA512, allowed);
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook book;
        private readonly Dictionary<IXLWorksheet, Worksheet> wrappers = new Dictionary<IXLWorksheet, Worksheet>();

        internal Sheets(Workbook book)
        {
            this.book = book;
        }

        internal Worksheet Wrap(IXLWorksheet sheet)
        {
            if (!wrappers.TryGetValue(sheet, out var ws)) wrappers[sheet] = ws = new Worksheet(book, sheet);
            return ws;
        }

        internal void Forget(IXLWorksheet sheet)
        {
            wrappers.Remove(sheet);
        }

        public dynamic this[object Index]
        {
            get
            {
                return Wrap(Index is string name ? book.Book.Worksheet(name) : book.Book.Worksheet(Convert.ToInt32(Index)));
            }
        }

        public int Count => book.Book.Worksheets.Count;

        public IEnumerator GetEnumerator()
        {
            return book.Book.Worksheets.OrderBy(s => s.Position).Select(Wrap).ToList().GetEnumerator();
        }
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        void Copy(object Before = null, object After = null);
        void Move(object Before = null, object After = null);
        void Delete();
        void Activate();
        void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null);
    }

    public class Worksheet : _Worksheet
    {
        private readonly Workbook book;
        internal readonly IXLWorksheet Sheet;
        internal readonly List<ChartObject> Charts = new List<ChartObject>();

        internal Worksheet(Workbook book, IXLWorksheet sheet)
        {
            this.book = book;
            Sheet = sheet;
            Cells = new Range(this, sheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));
            PageSetup = new PageSetup(sheet);
            Shapes = new Shapes(this);
        }

        public string Name
        {
            get => Sheet.Name;
            set => Sheet.Name = value;
        }

        public Range Cells { get; }
        public Range Range => Cells;
        public PageSetup PageSetup { get; }
        public Shapes Shapes { get; }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            return Cells[Cell1, Cell2];
        }

        public void Copy(object Before = null, object After = null)
        {
            var anchor = (Worksheet)(After ?? Before);
            int position = After != null ? anchor.Sheet.Position + 1 : anchor.Sheet.Position;
            string name = Sheet.Name;
            for (int n = 2; book.Book.Worksheets.Contains(name); n++) name = Sheet.Name + " (" + n + ")";
            var copy = book.Sheets.Wrap(Sheet.CopyTo(name, position));
            foreach (var chart in Charts)
            {
                var clone = new ChartObject(copy);
                clone.Chart.Source = chart.Chart.Source;
                copy.Charts.Add(clone);
            }
        }

        public void Move(object Before = null, object After = null)
        {
            var anchor = ((Worksheet)(After ?? Before)).Sheet;
            if (anchor == Sheet) return;
            int target = anchor.Position + (After != null ? 1 : 0);
            Sheet.Position = Sheet.Position < target ? target - 1 : target;
        }

        public void Delete()
        {
            book.Sheets.Forget(Sheet);
            Sheet.Delete();
        }

        public void Activate()
        {
            Sheet.SetTabActive();
        }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            // Only Password is used; DrawingObjects, Contents and every Allow flag are ignored
            // here, whereas Excel applies each of them to the protection.
            Sheet.Protect(Password as string, XLProtectionAlgorithm.Algorithm.SHA512);
        }

        public dynamic ChartObjects(object Index = null)
        {
            if (Index == null || Index == Type.Missing) return new List<ChartObject>(Charts);
            return Charts[Convert.ToInt32(Index) - 1];
        }

        // Cell edges in points: a column's width is kept in characters of the default font (7 pixels
        // each, plus 5 pixels of padding), a row's height in points.
        internal double ColumnLeft(int column)
        {
            double points = 0;
            for (int c = 1; c < column; c++) points += ColumnWidth(c);
            return points;
        }

        internal double ColumnWidth(int column)
        {
            return Math.Truncate((256 * Sheet.Column(column).Width + 18) / 256 * 7) * 0.75;
        }

        internal double RowTop(int row)
        {
            double points = 0;
            for (int r = 1; r < row; r++) points += Sheet.Row(r).Height;
            return points;
        }
    }

    public class Range
    {
        private enum Counting { Cells, Rows, Columns }

        private readonly Worksheet sheet;
        private readonly IXLRange range;
        private readonly Counting counting;

        internal Range(Worksheet sheet, IXLRange range, int counting = 0)
        {
            this.sheet = sheet;
            this.range = range;
            this.counting = (Counting)counting;
        }

        internal IXLRange XL => range;

        // Two numbers address a cell counted from the range's top-left cell; an address ("Q7",
        // "$A$1:$AO$23") or a pair of addresses or ranges gives the range they span on the sheet.
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (RowIndex is string || RowIndex is Range)
                {
                    var first = Corner(RowIndex, true);
                    var last = ColumnIndex == null || ColumnIndex == Type.Missing ? Corner(RowIndex, false) : Corner(ColumnIndex, false);
                    return new Range(sheet, sheet.Sheet.Range(first, last));
                }
                return new Range(sheet, range.Cell(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)).AsRange());
            }
            set
            {
                ((Range)this[RowIndex, ColumnIndex]).Value = value;
            }
        }

        private IXLAddress Corner(object cell, bool first)
        {
            if (cell is Range r) return first ? r.range.RangeAddress.FirstAddress : r.range.RangeAddress.LastAddress;
            var parts = ((string)cell).Replace("$", "").Split(':');
            var m = Regex.Match(parts[first ? 0 : parts.Length - 1], @"^([A-Za-z]+)(\d+)$");
            return sheet.Sheet.Cell(int.Parse(m.Groups[2].Value), m.Groups[1].Value).Address;
        }

        public Range Cells => new Range(sheet, range);
        public Range Rows => new Range(sheet, range, (int)Counting.Rows);
        public Range Columns => new Range(sheet, range, (int)Counting.Columns);

        public int Count
        {
            get
            {
                if (counting == Counting.Rows) return range.RowCount();
                if (counting == Counting.Columns) return range.ColumnCount();
                return range.RowCount() * range.ColumnCount();
            }
        }

        private IXLCell First => range.FirstCell();

        public double Left => sheet.ColumnLeft(First.Address.ColumnNumber);
        public double Top => sheet.RowTop(First.Address.RowNumber);

        public double Width
        {
            get
            {
                double points = 0;
                for (int c = 0; c < range.ColumnCount(); c++) points += sheet.ColumnWidth(First.Address.ColumnNumber + c);
                return points;
            }
        }

        public double Height
        {
            get
            {
                double points = 0;
                for (int r = 0; r < range.RowCount(); r++) points += sheet.Sheet.Row(First.Address.RowNumber + r).Height;
                return points;
            }
        }

        public bool HasFormula => First.HasFormula;

        // Like Excel, a string that reads as a number is stored as a number.
        public dynamic Value
        {
            get
            {
                // For a range of several cells this gives the first cell's value only, unlike
                // Excel, which returns a two-dimensional array.
                var value = First.Value;
                if (value.IsBlank) return null;
                if (value.IsNumber) return value.GetNumber();
                if (value.IsBoolean) return value.GetBoolean();
                if (value.IsDateTime) return value.GetDateTime();
                return value.ToString();
            }
            set
            {
                XLCellValue cell;
                if (value is string text && double.TryParse(text, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out double number))
                    cell = number;
                else
                    cell = value is Range other ? other.First.Value : XLCellValue.FromObject(value, System.Globalization.CultureInfo.InvariantCulture);
                foreach (var c in range.Cells()) c.Value = cell;
            }
        }

        public dynamic Value2
        {
            get
            {
                var value = First.Value;
                if (value.IsDateTime) return value.GetDateTime().ToOADate();
                return Value;
            }
        }

        public void Select()
        {
            range.Worksheet.SelectedRanges.RemoveAll();
            range.Select();
            First.SetActive();
        }
    }

    public class PageSetup
    {
        private readonly IXLWorksheet sheet;

        internal PageSetup(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public string PrintArea
        {
            get => string.Join(",", sheet.PageSetup.PrintAreas.Select(r => r.RangeAddress.ToStringFixed(XLReferenceStyle.A1)));
            set
            {
                sheet.PageSetup.PrintAreas.Clear();
                foreach (var area in value.Split(',')) sheet.PageSetup.PrintAreas.Add(area.Replace("$", ""));
            }
        }
    }

    public class Shapes
    {
        private readonly Worksheet sheet;

        internal Shapes(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // LinkToFile and SaveWithDocument are ignored, so the picture is always embedded,
            // whereas Excel links to the file when LinkToFile is true.
            var shape = new Shape(sheet.Sheet, null, sheet.Sheet.AddPicture(Filename.Replace('\\', Path.DirectorySeparatorChar)));
            shape.Place(Left, Top, Width, Height);
            return shape;
        }

        public Shape AddTextEffect(MsoPresetTextEffect PresetTextEffect, string Text, string FontName, float FontSize,
            MsoTriState FontBold, MsoTriState FontItalic, float Left, float Top)
        {
            var effect = new TextEffect(Text, FontName, FontSize, FontBold == MsoTriState.msoTrue, FontItalic == MsoTriState.msoTrue);
            var shape = new Shape(sheet.Sheet, effect, null);
            shape.Place(Left, Top, effect.Width, effect.Height);
            return shape;
        }
    }

    public class Shape
    {
        private readonly IXLWorksheet sheet;
        private readonly TextEffect effect;
        private IXLPicture picture;
        private float left, top, width, height, rotation;

        internal Shape(IXLWorksheet sheet, TextEffect effect, IXLPicture picture)
        {
            this.sheet = sheet;
            this.effect = effect;
            this.picture = picture;
            Fill = new FillFormat(this);
            Line = new LineFormat(this);
        }

        public FillFormat Fill { get; }
        public LineFormat Line { get; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;

        public XlPlacement Placement
        {
            // The getter always gives xlMoveAndSize and the setter ignores the value it is given,
            // whereas Excel stores and returns the placement that was set.
            get => XlPlacement.xlMoveAndSize;
            set => picture.Placement = XLPicturePlacement.MoveAndSize;
        }

        public float Left { get => left; set { left = value; Update(); } }
        public float Top { get => top; set { top = value; Update(); } }
        public float Rotation { get => rotation; set { rotation = value; Update(); } }

        public float Width
        {
            get => width;
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && width > 0) height = height * value / width;
                width = value;
                Update();
            }
        }

        public float Height
        {
            get => height;
            set
            {
                if (LockAspectRatio == MsoTriState.msoTrue && height > 0) width = width * value / height;
                height = value;
                Update();
            }
        }

        // Left, Top, Width and Height are points; -1 for a size keeps the picture's own size.
        internal void Place(float left, float top, float width, float height)
        {
            this.left = left;
            this.top = top;
            this.width = width < 0 ? picture.OriginalWidth * 0.75f : width;
            this.height = height < 0 ? picture.OriginalHeight * 0.75f : height;
            Update();
        }

        internal void Update()
        {
            if (effect == null)
            {
                picture.MoveTo(Pixels(left), Pixels(top)).WithSize(Math.Max(1, Pixels(width)), Math.Max(1, Pixels(height)));
                return;
            }
            // A text effect is saved as a picture of its text, drawn rotated and see-through.
            picture?.Delete();
            using (var image = effect.Draw(width, height, rotation, Fill.Transparency, Line.Visible == MsoTriState.msoTrue))
            {
                picture = sheet.AddPicture(image, XLPictureFormat.Png);
                float centreX = left + width / 2, centreY = top + height / 2;
                picture.MoveTo(Math.Max(0, Pixels(centreX) - picture.OriginalWidth / 2), Math.Max(0, Pixels(centreY) - picture.OriginalHeight / 2));
            }
        }

        private static int Pixels(float points)
        {
            return (int)Math.Round(points * 96 / 72);
        }
    }

    public class FillFormat
    {
        private readonly Shape shape;
        private float transparency;

        internal FillFormat(Shape shape)
        {
            this.shape = shape;
        }

        public float Transparency { get => transparency; set { transparency = value; shape.Update(); } }
    }

    public class LineFormat
    {
        private readonly Shape shape;
        private MsoTriState visible = MsoTriState.msoTrue;

        internal LineFormat(Shape shape)
        {
            this.shape = shape;
        }

        public MsoTriState Visible { get => visible; set { visible = value; shape.Update(); } }
    }

    internal class TextEffect
    {
        private readonly string text;
        private readonly System.Drawing.Font font;

        internal TextEffect(string text, string fontName, float fontSize, bool bold, bool italic)
        {
            this.text = text;
            var style = (bold ? System.Drawing.FontStyle.Bold : 0) | (italic ? System.Drawing.FontStyle.Italic : 0);
            font = new System.Drawing.Font(fontName, fontSize, style, System.Drawing.GraphicsUnit.Point);
            using (var bitmap = new System.Drawing.Bitmap(1, 1))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                var size = g.MeasureString(text, font);
                Width = size.Width * 72 / g.DpiX;
                Height = size.Height * 72 / g.DpiY;
            }
        }

        internal float Width { get; }
        internal float Height { get; }

        // The frame (points) is rotated about its centre; the PNG holds the rotated frame's bounds.
        internal Stream Draw(float width, float height, float rotation, float transparency, bool outline)
        {
            double a = rotation * Math.PI / 180;
            int w = (int)Math.Ceiling((Math.Abs(width * Math.Cos(a)) + Math.Abs(height * Math.Sin(a))) * 96 / 72) + 2;
            int h = (int)Math.Ceiling((Math.Abs(width * Math.Sin(a)) + Math.Abs(height * Math.Cos(a))) * 96 / 72) + 2;
            var stream = new MemoryStream();
            using (var bitmap = new System.Drawing.Bitmap(w, h))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TranslateTransform(w / 2f, h / 2f);
                g.RotateTransform(rotation);
                g.ScaleTransform(width / Width, height / Height);
                float em = font.SizeInPoints * 96 / 72;
                var layout = new System.Drawing.RectangleF(-Width * 96 / 144, -Height * 96 / 144, Width * 96 / 72, Height * 96 / 72);
                path.AddString(text, font.FontFamily, (int)font.Style, em, layout, System.Drawing.StringFormat.GenericDefault);
                int alpha = (int)Math.Round(255 * (1 - transparency));
                using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Gray)))
                    g.FillPath(brush, path);
                if (outline)
                    using (var pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Black)))
                        g.DrawPath(pen, path);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            }
            stream.Position = 0;
            return stream;
        }
    }

    public class ChartObject
    {
        private readonly Worksheet sheet;

        internal ChartObject(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Chart Chart { get; } = new Chart();

        public void Delete()
        {
            sheet.Charts.Remove(this);
        }
    }

    public class Chart
    {
        internal Range Source { get; set; }

        public void SetSourceData(Range Source, object PlotBy = null)
        {
            // PlotBy is ignored here, whereas Excel uses it to lay out the series by rows or by
            // columns.
            this.Source = Source;
        }
    }
}
