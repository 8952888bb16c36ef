// A stand-in for ExpertPdf's HtmlToPdf API, handing on to Debian's wkhtmltopdf.
using System.Collections.Generic;

namespace ExpertPdf.HtmlToPdf
{
    /// <summary>Paper sizes; each name is the one wkhtmltopdf's --page-size takes.</summary>
    public enum PdfPageSize { A4 }

    /// <summary>Normal is wkhtmltopdf's own lossless compression.</summary>
    public enum PdfCompressionLevel { Normal }

    /// <summary>Document settings. Margins are in points.</summary>
    public class PdfDocumentOptions
    {
        public PdfPageSize PdfPageSize { get; set; } = PdfPageSize.A4;
        public PdfCompressionLevel PdfCompressionLevel { get; set; } = PdfCompressionLevel.Normal;
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }

        // Kept for callers only: wkhtmltopdf always embeds fonts and keeps text selectable.
        public bool EmbedFonts { get; set; } = true;
        public bool GenerateSelectablePdf { get; set; } = true;
        public bool JpegCompressionEnabled { get; set; } = true;
        public int JpegCompressionLevel { get; set; }
    }

    /// <summary>A piece of HTML placed in the header or footer.</summary>
    public class HtmlToPdfArea
    {
        public HtmlToPdfArea(string html, string baseUrl)
        {
            Html = html;
            BaseUrl = baseUrl;
        }

        public string Html { get; }
        public string BaseUrl { get; }
    }

    /// <summary>The header: its areas go at the top of the page body, then a rule if DrawHeaderLine.</summary>
    public class PdfHeaderOptions
    {
        internal readonly List<HtmlToPdfArea> Areas = new List<HtmlToPdfArea>();
        public bool DrawHeaderLine { get; set; } = true;
        public void AddHtmlToPdfArea(HtmlToPdfArea area) => Areas.Add(area);
    }

    /// <summary>The footer: a rule if DrawFooterLine, then its areas, at the bottom of the page body.</summary>
    public class PdfFooterOptions
    {
        internal readonly List<HtmlToPdfArea> Areas = new List<HtmlToPdfArea>();
        public bool DrawFooterLine { get; set; } = true;
        public void AddHtmlToPdfArea(HtmlToPdfArea area) => Areas.Add(area);
    }
}
