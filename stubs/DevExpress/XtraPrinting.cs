// Stand-in for part of the DevExpress suite (DevExpress.XtraPrinting, DevExpress.XtraPrinting.Drawing),
// written from this project's callers only. It holds the enums and small types the project sets on
// report controls, the report watermark, and the printing system whose StartPrint event the
// project handles. The PDF writing used by reports lives in XtraPrinting.Pdf.cs.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    /// <summary>Where a control's text sits inside its bounds.</summary>
    public enum TextAlignment
    {
        TopLeft, TopCenter,
        MiddleCenter
    }

    /// <summary>How a picture box fits its image.</summary>
    public enum ImageSizeMode { Normal, StretchImage }

    /// <summary>Which borders of a control are drawn.</summary>
    [Flags]
    public enum BorderSide { None = 0, Bottom = 8 }

    /// <summary>The dash pattern of a control's borders.</summary>
    public enum BorderDashStyle { Solid, Dot }

    /// <summary>How content wider than a page is split.</summary>
    public enum HorizontalContentSplitting { Exact, Smart }

    public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);

    /// <summary>Carries the print document of a print job that is starting.</summary>
    public class PrintDocumentEventArgs : EventArgs
    {
        public PrintDocumentEventArgs(PrintDocument printDocument) { PrintDocument = printDocument; }
        public PrintDocument PrintDocument { get; }
    }

    /// <summary>
    /// The printing system of a report. Only its StartPrint event is used; the report raises it
    /// from Print() (see XtraReport.Print).
    /// </summary>
    public class PrintingSystemBase
    {
        public event PrintDocumentEventHandler StartPrint;

        internal void RaiseStartPrint(PrintDocument document)
        {
            StartPrint?.Invoke(this, new PrintDocumentEventArgs(document));
        }
    }

    /// <summary>A print document whose EndPrint the stand-in printer can raise without a printer.</summary>
    internal class StandInPrintDocument : PrintDocument
    {
        public void RaiseEndPrint() { OnEndPrint(new PrintEventArgs()); }
    }
}

namespace DevExpress.XtraPrinting.Drawing
{
    /// <summary>The direction of a watermark's text.</summary>
    public enum DirectionMode { ForwardDiagonal }

    /// <summary>
    /// A page watermark: a text and/or an image drawn on every page (src/ always sets PageRange
    /// "All"). The PDF writer draws the text horizontally in ForeColor; the image is kept but not
    /// drawn.
    /// </summary>
    public class Watermark
    {
        public string Text { get; set; } = "";
        public Image Image { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Red;
        public DirectionMode TextDirection { get; set; } = DirectionMode.ForwardDiagonal;
        public int TextTransparency { get; set; } = 50;
        public bool ShowBehind { get; set; } = true;
        public string PageRange { get; set; } = "";
    }
}
