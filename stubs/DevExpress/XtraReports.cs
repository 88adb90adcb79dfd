// Stand-in for part of the DevExpress suite (DevExpress.XtraReports.UI), written from this
// project's callers only. It is not a report designer or renderer: it reads a plain XML layout,
// lets the project find and fill controls by name, repeats the detail band once per DataSource
// item, and writes what it computed as a simple text PDF (see XtraPrinting.Pdf.cs).
//
// TEMPLATE FORMAT (the bytes XtraReport.FromStream reads, e.g. CRMITemplateFile.TemplateFile),
// UTF-8 XML:
//
//   <report>
//     <band kind="ReportHeader">
//       <label name="xrlbCompanyName" size="12" bold="true" align="MiddleCenter">Seller</label>
//       <label name="xrlbMauSoValue" text="1/001"/>
//       <picture name="xrptLogo"/>
//       <barcode name="QrCode"/>
//     </band>
//     <band kind="Detail">
//       <table name="xrTableDetail">
//         <row name="xrTableRowDetail">
//           <cell name="xrTableCellSTT" width="30"/>
//           <cell name="xrTableCellProduction" width="200" font="Times New Roman" size="10"/>
//         </row>
//       </table>
//     </band>
//     <band kind="ReportFooter">
//       <label name="xrlbSoDong" visible="false">15</label>
//       <pagebreak name="pageBreakPagination"/>
//     </band>
//     <band kind="PageFooter">
//       <label name="PageInfo"/>
//     </band>
//   </report>
//
// - Element names are control kinds: label (XRLabel), table (XRTable) > row (XRTableRow) >
//   cell (XRTableCell), picture (XRPictureBox), barcode (XRBarCode), pagebreak (XRPageBreak).
// - band kind: ReportHeader, Detail, ReportFooter, PageFooter.
// - Attributes of any control (all optional): name, text (or the element's own text),
//   width (points), font (family, default "Times New Roman"), size (default 9.75),
//   bold ("true"/"false"), visible ("false" hides it), align (a TextAlignment name).
//
// RENDERING (ExportToPdf, Print): ReportHeader, then the Detail band once per item of
// DataSource (once when DataSource is null), then ReportFooter; PageFooter on each page. For
// each control, its data bindings are applied from the current item (member value
// formatted with the binding's format string, e.g. "{0:#,0.##}"), then BeforePrint is raised
// (a cancel or Visible=false skips it). A label prints its text, a table one line per row with
// cell texts joined by " | ", a barcode its text, a picture box "[image NAME WxH]" when it has an
// image, a visible page break starts a new page. After pagination PrintOnPage is raised on each
// placed control with the page index and count, and the text it leaves is printed. The
// watermark text is drawn on every page (horizontally, also when a diagonal is asked for). The
// document is made once and reused by later exports and prints (as the real suite does);
// CreateDocument() makes it again. Print() writes into the folder named by DEVEXPRESS_PRINT_DIR.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;

namespace DevExpress.XtraReports.UI
{
    public delegate void PrintOnPageEventHandler(object sender, PrintOnPageEventArgs e);

    /// <summary>Raised when a control is placed on a page.</summary>
    public class PrintOnPageEventArgs : CancelEventArgs
    {
        public PrintOnPageEventArgs(int pageIndex, int pageCount) { PageIndex = pageIndex; PageCount = pageCount; }
        public int PageIndex { get; }
        public int PageCount { get; }
    }

    /// <summary>Binds a control property (only "Text" is used) to a member of the data item.</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
            : this(propertyName, dataSource, dataMember, null) { }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            DataMember = dataMember;
            FormatString = formatString;
        }

        public string DataMember { get; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : ReportCollection<XRBinding>
    {
        public void AddRange(XRBinding[] bindings) { foreach (var b in bindings) Add(b); }
    }

    /// <summary>Minimal ordered collection used by the report types.</summary>
    public class ReportCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();
        public int Count => Items.Count;
        public T this[int index] => Items[index];
        public virtual void Add(T item) { Items.Add(item); }
        public void Clear() { Items.Clear(); }
        public int IndexOf(T item) => Items.IndexOf(item);
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public class XRControlCollection : ReportCollection<XRControl>
    {
        internal XRControlCollection() { }
    }

    /// <summary>Base of every report element.</summary>
    public class XRControl
    {
        private Font _font;

        public XRControl() { Controls = new XRControlCollection(); }

        public string Name { get; set; } = "";
        public virtual string Text { get; set; } = "";
        public Font Font
        {
            get { return _font ?? (_font = new Font("Times New Roman", 9.75f)); }
            set { _font = value; }
        }
        public Color ForeColor { get; set; } = Color.Black;
        public bool Visible { get; set; } = true;
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public float WidthF { get; set; } = 100f;
        public BorderSide Borders { get; set; } = BorderSide.None;
        public BorderDashStyle BorderDashStyle { get; set; } = BorderDashStyle.Solid;
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public XRControlCollection Controls { get; }

        /// <summary>Raised before the control is laid out (once per detail item in the detail band).</summary>
        public event PrintEventHandler BeforePrint;
        /// <summary>Raised for each page the control is placed on.</summary>
        public event PrintOnPageEventHandler PrintOnPage;

        internal bool HasPrintOnPage => PrintOnPage != null;

        internal bool RaiseBeforePrint()
        {
            var e = new PrintEventArgs();
            BeforePrint?.Invoke(this, e);
            return !e.Cancel;
        }

        internal bool RaisePrintOnPage(int pageIndex, int pageCount)
        {
            var e = new PrintOnPageEventArgs(pageIndex, pageCount);
            PrintOnPage?.Invoke(this, e);
            return !e.Cancel;
        }

        internal IEnumerable<XRControl> Descendants()
        {
            foreach (var c in Controls)
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        /// <summary>Finds a control by name among the children (and deeper when deep is true); null when absent.</summary>
        public XRControl FindControl(string name, bool ignoreCase)
        {
            var cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return Descendants().FirstOrDefault(c => string.Equals(c.Name, name, cmp));
        }

        /// <summary>Every control of type T under this one, depth first.</summary>
        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            return Descendants().OfType<T>().ToList();
        }

        internal virtual XRControl CloneEmpty()
        {
            var c = (XRControl)Activator.CreateInstance(GetType());
            c.Font = _font; c.ForeColor = ForeColor; c.TextAlignment = TextAlignment;
            c.WidthF = WidthF; c.Borders = Borders; c.BorderDashStyle = BorderDashStyle;
            return c;
        }
    }

    public class XRLabel : XRControl
    {
        /// <summary>Whether the text may span several lines (the stand-in always breaks at newlines).</summary>
        public bool Multiline { get; set; }
    }

    public class XRTableCell : XRLabel { }

    public class XRTableCellCollection : ReportCollection<XRTableCell>
    {
        private readonly XRTableRow _row;
        internal XRTableCellCollection(XRTableRow row) { _row = row; }
        public override void Add(XRTableCell item) { _row.Controls.Add(item); base.Add(item); }
        /// <summary>The cell of that name in this row; null when absent.</summary>
        public XRTableCell this[string name] => Items.FirstOrDefault(c => c.Name == name);
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRTableCellCollection(this); }
        public XRTableCellCollection Cells { get; }
    }

    public class XRTableRowCollection : ReportCollection<XRTableRow>
    {
        private readonly XRTable _table;
        internal XRTableRowCollection(XRTable table) { _table = table; }
        public override void Add(XRTableRow item) { Items.Add(item); _table.SyncControls(); }
        internal void Insert(int index, XRTableRow row) { Items.Insert(index, row); _table.SyncControls(); }
    }

    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRTableRowCollection(this); }
        public XRTableRowCollection Rows { get; }

        internal void SyncControls()
        {
            Controls.Clear();
            foreach (var r in Rows) Controls.Add(r);
        }

        /// <summary>Adds after baseRow a new row with as many empty cells, copying their looks; returns it.</summary>
        public XRTableRow InsertRowBelow(XRTableRow baseRow)
        {
            var row = new XRTableRow { Font = baseRow?.Font, WidthF = baseRow?.WidthF ?? WidthF };
            if (baseRow != null)
                foreach (var cell in baseRow.Cells) row.Cells.Add((XRTableCell)cell.CloneEmpty());
            int index = baseRow == null ? Rows.Count : Rows.IndexOf(baseRow) + 1;
            Rows.Insert(index, row);
            return row;
        }
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; } = ImageSizeMode.Normal;
    }

    public class XRBarCode : XRControl { }

    public class XRPageBreak : XRControl { }

    public enum BandKind { ReportHeader, Detail, ReportFooter, PageFooter }

    /// <summary>A band of the report; the Detail band repeats once per data item.</summary>
    public class Band : XRControl
    {
        public BandKind Kind { get; set; }
    }

    /// <summary>A report loaded from a template, filled by the project, and exported or printed.</summary>
    public class XtraReport : XRControl
    {
        private List<IList<PdfTextRun>> _document;
        private static readonly object PrintFileLock = new object();

        public XtraReport() { }

        public object DataSource { get; set; }
        public Watermark Watermark { get; } = new Watermark();
        public HorizontalContentSplitting HorizontalContentSplitting { get; set; } = HorizontalContentSplitting.Exact;
        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();

        public IEnumerable<Band> Bands => Controls.OfType<Band>();

        // ---- loading -------------------------------------------------------------------

        /// <summary>Reads a template in the XML format described at the top of this file.</summary>
        public static XtraReport FromStream(Stream stream, bool loadState)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            var root = doc.DocumentElement;
            if (root == null || root.Name != "report")
                throw new InvalidDataException("Report template: the root element must be <report>.");
            var report = new XtraReport { Name = Attr(root, "name") ?? "" };
            foreach (XmlElement el in root.ChildNodes.OfType<XmlElement>())
            {
                if (el.Name == "band")
                {
                    BandKind kind;
                    if (!Enum.TryParse(Attr(el, "kind") ?? "", true, out kind))
                        throw new InvalidDataException("Report template: unknown band kind '" + Attr(el, "kind") + "'.");
                    var band = new Band { Kind = kind, Name = Attr(el, "name") ?? kind.ToString() };
                    report.Controls.Add(band);
                    foreach (XmlElement child in el.ChildNodes.OfType<XmlElement>()) band.Controls.Add(ReadControl(child));
                }
            }
            return report;
        }

        private static string Attr(XmlElement el, string name) => el.HasAttribute(name) ? el.GetAttribute(name) : null;

        private static XRControl ReadControl(XmlElement el)
        {
            XRControl control;
            switch (el.Name)
            {
                case "label": control = new XRLabel(); break;
                case "cell": control = new XRTableCell(); break;
                case "picture": control = new XRPictureBox(); break;
                case "barcode": control = new XRBarCode(); break;
                case "pagebreak": control = new XRPageBreak(); break;
                case "table":
                    {
                        var table = new XRTable();
                        ApplyAttributes(table, el);
                        foreach (XmlElement rowEl in el.ChildNodes.OfType<XmlElement>())
                        {
                            if (rowEl.Name != "row") throw new InvalidDataException("Report template: a <table> holds only <row> elements.");
                            var row = new XRTableRow();
                            ApplyAttributes(row, rowEl);
                            foreach (XmlElement cellEl in rowEl.ChildNodes.OfType<XmlElement>())
                            {
                                if (cellEl.Name != "cell") throw new InvalidDataException("Report template: a <row> holds only <cell> elements.");
                                var cell = new XRTableCell();
                                ApplyAttributes(cell, cellEl);
                                row.Cells.Add(cell);
                            }
                            table.Rows.Add(row);
                        }
                        return table;
                    }
                default:
                    throw new InvalidDataException("Report template: unknown control kind <" + el.Name + ">.");
            }
            ApplyAttributes(control, el);
            return control;
        }

        private static void ApplyAttributes(XRControl c, XmlElement el)
        {
            c.Name = Attr(el, "name") ?? "";
            var text = Attr(el, "text");
            if (text == null && !(c is XRTable) && !(c is XRTableRow))
                text = string.Concat(el.ChildNodes.OfType<XmlNode>().Where(n => n is XmlText || n is XmlCDataSection).Select(n => n.Value));
            c.Text = text ?? "";
            float f;
            if (float.TryParse(Attr(el, "width"), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) c.WidthF = f;
            c.Visible = !string.Equals(Attr(el, "visible"), "false", StringComparison.OrdinalIgnoreCase);
            TextAlignment align;
            if (Enum.TryParse(Attr(el, "align") ?? "", true, out align)) c.TextAlignment = align;
            var family = Attr(el, "font");
            var sizeText = Attr(el, "size");
            bool bold = string.Equals(Attr(el, "bold"), "true", StringComparison.OrdinalIgnoreCase);
            if (family != null || sizeText != null || bold)
            {
                float size = 9.75f;
                if (sizeText != null) float.TryParse(sizeText, NumberStyles.Float, CultureInfo.InvariantCulture, out size);
                var style = bold ? FontStyle.Bold : FontStyle.Regular;
                c.Font = new Font(family ?? "Times New Roman", size > 0 ? size : 9.75f, style);
            }
        }

        // ---- output --------------------------------------------------------------------

        /// <summary>Lays the report out again (bindings, BeforePrint, pagination, PrintOnPage).</summary>
        public void CreateDocument()
        {
            _document = new ReportLayout(this).Build();
        }

        private List<IList<PdfTextRun>> Document()
        {
            if (_document == null) CreateDocument();
            return _document;
        }

        public void ExportToPdf(Stream stream)
        {
            SimplePdfWriter.Write(stream, Document());
        }

        public void ExportToPdf(string path)
        {
            var pages = Document();
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                SimplePdfWriter.Write(fs, pages);
        }

        /// <summary>
        /// Stand-in printer: raises PrintingSystem.StartPrint with a PrintDocument named after the
        /// report, then that document's EndPrint, and writes the pages it would print
        /// as a PDF into the folder named by DEVEXPRESS_PRINT_DIR (default: the temp folder's
        /// "devexpress-print"). Files are named "NNNN-ReportName.pdf", NNNN counting up, so
        /// successive prints never overwrite each other.
        /// </summary>
        public void Print()
        {
            var pages = Document();
            using (var document = new StandInPrintDocument())
            {
                document.DocumentName = string.IsNullOrEmpty(Name) ? "report" : Name;
                PrintingSystem.RaiseStartPrint(document);
                WritePrintFile(document.DocumentName, pages);
                document.RaiseEndPrint();
            }
        }

        /// <summary>The environment variable naming the folder Print() writes into.</summary>
        public const string PrintDirVariable = "DEVEXPRESS_PRINT_DIR";

        private static void WritePrintFile(string documentName, IList<IList<PdfTextRun>> pages)
        {
            var dir = Environment.GetEnvironmentVariable(PrintDirVariable);
            if (string.IsNullOrWhiteSpace(dir)) dir = Path.Combine(Path.GetTempPath(), "devexpress-print");
            Directory.CreateDirectory(dir);
            var safe = new string(documentName.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) || ch == '\\' || ch == '/' ? '_' : ch).ToArray());
            lock (PrintFileLock)
            {
                int next = 1;
                foreach (var f in Directory.GetFiles(dir, "*.pdf"))
                {
                    var stem = Path.GetFileName(f);
                    int dash = stem.IndexOf('-');
                    int n;
                    if (dash > 0 && int.TryParse(stem.Substring(0, dash), out n) && n >= next) next = n + 1;
                }
                while (true)
                {
                    var path = Path.Combine(dir, next.ToString("D4") + "-" + safe + ".pdf");
                    try
                    {
                        using (var fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                            SimplePdfWriter.Write(fs, pages);
                        return;
                    }
                    catch (IOException) when (File.Exists(path)) { next++; }
                }
            }
        }
    }

    /// <summary>Turns a filled report into PDF text runs, page by page.</summary>
    internal class ReportLayout
    {
        private const float Margin = 40f;
        private const float UsableWidth = SimplePdfWriter.PageWidth - 2 * Margin;

        private class Line
        {
            public string Text;
            public float Size;
            public bool Bold;
            public TextAlignment Align;
            public Color Color;
            public XRControl Source;   // the control whose PrintOnPage decides the text, if any
            public bool PageBreak;     // a marker: start a new page here
            public float Height => PageBreak ? 0 : Size * 1.3f;
        }

        private readonly XtraReport _report;
        public ReportLayout(XtraReport report) { _report = report; }

        public List<IList<PdfTextRun>> Build()
        {
            var body = new List<Line>();
            var pageFooter = new List<Line>();
            var bands = _report.Bands.ToList();

            foreach (var band in bands.Where(b => b.Kind == BandKind.PageFooter)) EmitBand(band, null, pageFooter);
            foreach (var band in bands.Where(b => b.Kind == BandKind.ReportHeader)) EmitBand(band, null, body);
            foreach (var band in bands.Where(b => b.Kind == BandKind.Detail))
            {
                var items = Items(_report.DataSource);
                if (items == null) EmitBand(band, null, body);
                else foreach (var item in items) EmitBand(band, item, body);
            }
            foreach (var band in bands.Where(b => b.Kind == BandKind.ReportFooter)) EmitBand(band, null, body);

            // Paginate the body above the repeated page footer.
            float available = SimplePdfWriter.PageHeight - 2 * Margin
                              - pageFooter.Sum(l => l.Height);
            if (available < 50) available = 50;
            var pages = new List<List<Line>> { new List<Line>() };
            float used = 0;
            foreach (var line in body)
            {
                if (line.PageBreak)
                {
                    if (pages[pages.Count - 1].Count > 0) { pages.Add(new List<Line>()); used = 0; }
                    continue;
                }
                if (used + line.Height > available && pages[pages.Count - 1].Count > 0) { pages.Add(new List<Line>()); used = 0; }
                pages[pages.Count - 1].Add(line);
                used += line.Height;
            }

            var result = new List<IList<PdfTextRun>>();
            int pageCount = pages.Count;
            for (int p = 0; p < pageCount; p++)
            {
                var runs = new List<PdfTextRun>();
                var wm = _report.Watermark;
                if (!string.IsNullOrEmpty(wm?.Text)) runs.Add(WatermarkRun(wm));
                float y = SimplePdfWriter.PageHeight - Margin;
                foreach (var line in pages[p]) y = Place(line, y, p, pageCount, runs);
                float footerHeight = pageFooter.Sum(l => l.Height);
                y = Margin + footerHeight;
                foreach (var line in pageFooter) y = Place(line, y, p, pageCount, runs);
                result.Add(runs);
            }
            return result;
        }

        private PdfTextRun WatermarkRun(Watermark wm)
        {
            float size = wm.Font != null ? Math.Min(Math.Max(wm.Font.Size, 12f), 72f) : 48f;
            bool bold = wm.Font != null && wm.Font.Bold;
            float width = SimplePdfWriter.MeasureWidth(SimplePdfWriter.FoldText(wm.Text), size);
            // Diagonal text is drawn horizontally: text readers (pdftotext) split 45-degree text
            // into single letters, and the point of the stand-in is that the text can be read back.
            float cx = SimplePdfWriter.PageWidth / 2, cy = SimplePdfWriter.PageHeight / 2;
            return new PdfTextRun
            {
                X = cx - width / 2,
                Y = cy,
                Size = size,
                Bold = bold,
                Text = wm.Text,
                Color = wm.ForeColor.IsEmpty ? Color.Red : wm.ForeColor
            };
        }

        private float Place(Line line, float y, int pageIndex, int pageCount, List<PdfTextRun> runs)
        {
            string text = line.Text;
            if (line.Source != null && line.Source.HasPrintOnPage)
            {
                if (!line.Source.RaisePrintOnPage(pageIndex, pageCount)) return y - line.Height;
                text = line.Source.Text ?? "";
            }
            y -= line.Height;
            float width = SimplePdfWriter.MeasureWidth(SimplePdfWriter.FoldText(text), line.Size);
            float x = Margin;
            switch (line.Align)
            {
                case TextAlignment.TopCenter: case TextAlignment.MiddleCenter:
                    x = Margin + Math.Max(0, (UsableWidth - width) / 2); break;
            }
            runs.Add(new PdfTextRun { X = x, Y = y + line.Size * 0.25f, Size = line.Size, Bold = line.Bold, Text = text, Color = line.Color });
            return y;
        }

        private static IEnumerable Items(object dataSource)
        {
            return dataSource as IEnumerable;
        }

        private void EmitBand(Band band, object item, List<Line> output)
        {
            foreach (var control in band.Controls.ToList()) Emit(control, item, output);
        }

        private static void ApplyBindings(XRControl control, object item)
        {
            foreach (var binding in control.DataBindings)
                control.Text = FormatValue(MemberValue(item, binding.DataMember), binding.FormatString);
            foreach (var child in control.Controls.ToList()) ApplyBindings(child, item);
        }

        internal static object MemberValue(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member)) return null;
            var prop = TypeDescriptor.GetProperties(item).Find(member, true);
            return prop?.GetValue(item);
        }

        internal static string FormatValue(object value, string format)
        {
            if (value == null || value is DBNull) return "";
            if (string.IsNullOrEmpty(format)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            try
            {
                return string.Format(CultureInfo.CurrentCulture, format, value);
            }
            catch (FormatException) { }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private void Emit(XRControl control, object item, List<Line> output)
        {
            ApplyBindings(control, item);
            if (!control.RaiseBeforePrint() || !control.Visible) return;

            switch (control)
            {
                case XRPageBreak _:
                    output.Add(new Line { PageBreak = true });
                    return;
                case XRTable table:
                    foreach (var row in table.Rows.ToList())
                    {
                        if (!row.RaiseBeforePrint() || !row.Visible) continue;
                        var texts = new List<string>();
                        foreach (var cell in row.Cells.ToList())
                            if (cell.RaiseBeforePrint() && cell.Visible) texts.Add((cell.Text ?? "").Replace("\r", "").Replace('\n', ' '));
                        var first = row.Cells.FirstOrDefault();
                        AddText(output, string.Join(" | ", texts), first ?? (XRControl)row, null, keepEmpty: true);
                    }
                    return;
                case XRPictureBox pic:
                    if (pic.Image != null)
                        AddText(output, "[image " + pic.Name + " " + pic.Image.Width + "x" + pic.Image.Height + "]", pic, null, false);
                    return;
                case XRLabel _:
                case XRBarCode _:
                    AddText(output, control.Text, control, control, false);
                    return;
                default:
                    foreach (var child in control.Controls.ToList()) Emit(child, item, output);
                    return;
            }
        }

        private static void AddText(List<Line> output, string text, XRControl style, XRControl source, bool keepEmpty)
        {
            text = text ?? "";
            bool pageEvent = source != null && source.HasPrintOnPage;
            if (text.Trim().Length == 0 && !keepEmpty && !pageEvent) return;
            float size = Math.Min(Math.Max(style.Font.Size, 6f), 16f);
            bool bold = style.Font.Bold;
            var color = style.ForeColor.IsEmpty || style.ForeColor.A == 0 ? Color.Black : style.ForeColor;
            if (pageEvent)
            {
                // One line whose text is decided per page by PrintOnPage.
                output.Add(new Line { Text = text, Size = size, Bold = bold, Align = style.TextAlignment, Color = color, Source = source });
                return;
            }
            int perLine = Math.Max(10, (int)(UsableWidth / (size * 0.5f)));
            foreach (var para in text.Replace("\r\n", "\n").Split('\n'))
            {
                var rest = para;
                do
                {
                    string piece;
                    if (rest.Length <= perLine) { piece = rest; rest = ""; }
                    else
                    {
                        int cut = rest.LastIndexOf(' ', perLine);
                        if (cut <= 0) cut = perLine;
                        piece = rest.Substring(0, cut);
                        rest = rest.Substring(cut).TrimStart();
                    }
                    output.Add(new Line { Text = piece, Size = size, Bold = bold, Align = style.TextAlignment, Color = color });
                } while (rest.Length > 0);
            }
        }
    }
}
