// Stand-in for part of the DevExpress suite (the PDF export behind XtraReport.ExportToPdf),
// written from this project's callers only. It is a minimal PDF writer: A4 pages, the standard
// Helvetica and Helvetica-Bold fonts with WinAnsiEncoding, and text runs placed at given
// positions (optionally coloured). Letters outside WinAnsi (Vietnamese letters) are
// folded to their base letters: Unicode FormD with combining marks dropped, đ->d, Đ->D.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace DevExpress.XtraPrinting
{
    /// <summary>One piece of text on a PDF page; X/Y in points from the bottom-left corner.</summary>
    internal class PdfTextRun
    {
        public float X;
        public float Y;
        public float Size = 10;
        public bool Bold;
        public string Text = "";
        public Color Color = Color.Black;
    }

    internal static class SimplePdfWriter
    {
        public const float PageWidth = 595f;   // A4 in points
        public const float PageHeight = 842f;

        /// <summary>Approximate width of a text in Helvetica at the given size.</summary>
        public static float MeasureWidth(string text, float size)
        {
            return (text ?? "").Length * size * 0.5f;
        }

        /// <summary>Folds a text to what WinAnsiEncoding can show, returning the bytes.</summary>
        public static byte[] ToWinAnsi(string text)
        {
            var folded = FoldText(text);
            var bytes = new byte[folded.Length];
            for (int i = 0; i < folded.Length; i++) bytes[i] = (byte)folded[i];
            return bytes;
        }

        /// <summary>Folds a text to characters 0x20..0x7E and 0xA0..0xFF (all present in WinAnsi).</summary>
        public static string FoldText(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            var sb = new StringBuilder(text.Length);
            foreach (char c0 in text.Normalize(NormalizationForm.FormD))
            {
                char c = c0;
                var cat = CharUnicodeInfo.GetUnicodeCategory(c);
                if (cat == UnicodeCategory.NonSpacingMark || cat == UnicodeCategory.SpacingCombiningMark || cat == UnicodeCategory.EnclosingMark)
                    continue;
                switch (c)
                {
                    case 'đ': c = 'd'; break;
                    case 'Đ': c = 'D'; break;
                    case '\u2013': case '\u2014': c = '-'; break;
                    case '\u2018': case '\u2019': c = '\''; break;
                    case '\u201C': case '\u201D': c = '"'; break;
                    case '\t': case '\r': case '\n': c = ' '; break;
                }
                if ((c >= 0x20 && c <= 0x7E) || (c >= 0xA0 && c <= 0xFF)) sb.Append(c);
                else if (c == '\u2026') sb.Append("...");
                else if (c < 0x20) sb.Append(' ');
                else sb.Append('?');
            }
            return sb.ToString();
        }

        /// <summary>Writes a PDF with one page per list of runs (at least one page).</summary>
        public static void Write(Stream output, IList<IList<PdfTextRun>> pages)
        {
            if (pages.Count == 0) pages = new List<IList<PdfTextRun>> { new List<PdfTextRun>() };
            var buffer = new MemoryStream();
            var offsets = new List<long>();
            var latin1 = Encoding.GetEncoding("ISO-8859-1");

            void Raw(string s) { var b = latin1.GetBytes(s); buffer.Write(b, 0, b.Length); }
            void BeginObj(int number) { while (offsets.Count < number) offsets.Add(0); offsets[number - 1] = buffer.Position; Raw(number + " 0 obj\n"); }

            // Object numbers: 1 catalog, 2 pages, 3 Helvetica, 4 Helvetica-Bold, then page i gets
            // 5 + 2i and its content stream 6 + 2i.
            int pageCount = pages.Count;
            Raw("%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n");
            BeginObj(1); Raw("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            var kids = new StringBuilder();
            for (int i = 0; i < pageCount; i++) kids.Append(5 + 2 * i).Append(" 0 R ");
            BeginObj(2); Raw("<< /Type /Pages /Kids [ " + kids + "] /Count " + pageCount + " >>\nendobj\n");
            BeginObj(3); Raw("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>\nendobj\n");
            BeginObj(4); Raw("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>\nendobj\n");

            for (int i = 0; i < pageCount; i++)
            {
                int pageObj = 5 + 2 * i, contentObj = 6 + 2 * i;
                BeginObj(pageObj);
                Raw("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(PageWidth) + " " + Num(PageHeight) + "] " +
                    "/Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + contentObj + " 0 R >>\nendobj\n");

                var content = new MemoryStream();
                void C(string s) { var b = latin1.GetBytes(s); content.Write(b, 0, b.Length); }
                foreach (var run in pages[i])
                {
                    var bytes = ToWinAnsi(run.Text);
                    if (bytes.Length == 0) continue;
                    C("BT\n");
                    C(Num(run.Color.R / 255f) + " " + Num(run.Color.G / 255f) + " " + Num(run.Color.B / 255f) + " rg\n");
                    C((run.Bold ? "/F2 " : "/F1 ") + Num(run.Size) + " Tf\n");
                    C("1 0 0 1 " + Num(run.X) + " " + Num(run.Y) + " Tm\n");
                    C("(");
                    foreach (byte b in bytes)
                    {
                        if (b == (byte)'(' || b == (byte)')' || b == (byte)'\\') { C("\\"); content.WriteByte(b); }
                        else if (b < 0x20 || b > 0x7E) C("\\" + Convert.ToString(b, 8).PadLeft(3, '0'));
                        else content.WriteByte(b);
                    }
                    C(") Tj\nET\n");
                }
                BeginObj(contentObj);
                Raw("<< /Length " + content.Length + " >>\nstream\n");
                content.Position = 0;
                content.CopyTo(buffer);
                Raw("\nendstream\nendobj\n");
            }

            long xref = buffer.Position;
            int total = offsets.Count + 1;
            Raw("xref\n0 " + total + "\n0000000000 65535 f \n");
            foreach (var off in offsets) Raw(off.ToString("D10") + " 00000 n \n");
            Raw("trailer\n<< /Size " + total + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            buffer.Position = 0;
            buffer.CopyTo(output);
            output.Flush();
        }

        private static string Num(float v)
        {
            return Math.Round(v, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
