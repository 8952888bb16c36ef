/*
 * Renders a text fragment to an A4 PDF with the ExpertPdf HTML converter. Page margins and
 * optional header and footer HTML come from a string dictionary. getHtmlStr wraps the body text in
 * a minimal page, and PrintToPdf configures the converter and returns the PDF bytes.
 */
using ExpertPdf.HtmlToPdf;
using System;
using System.Collections.Generic;

namespace cyvavo.soft.manager
{
    public class PdfCreate
    {
        /// <summary>
        /// Braces in the style block are doubled because the template goes through string.Format.
        /// break-all lets long unbroken text wrap within the page width.
        /// </summary>
        private string getHtmlStr(string header)
        {
            return string.Format(@"<html xmlns=""http://www.w3.org/1999/xhtml""><head><style>.header{{word-break:break-all;width:100%}}</style></head><body><div class=""header"">{0}</div></body></html>", header);

        }
        /// <summary>
        /// item must hold the keys right, left, top, bottom, headerHtml, footerHtml and header, or
        /// the indexer throws KeyNotFoundException. Margins must be integer text; a null margin
        /// converts to 0.
        /// </summary>
        public byte[] PrintToPdf(Dictionary<string, string> item)
        {

            PdfConverter converter = new PdfConverter();
            converter.PdfDocumentOptions.PdfPageSize = PdfPageSize.A4;

            converter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
            converter.PdfDocumentOptions.EmbedFonts = true;
            converter.PdfDocumentOptions.ShowFooter = false;
            converter.PdfDocumentOptions.RightMargin = Convert.ToInt32(item["right"]);
            converter.PdfDocumentOptions.LeftMargin = Convert.ToInt32(item["left"]);
            converter.PdfDocumentOptions.TopMargin = Convert.ToInt32(item["top"]);
            converter.PdfDocumentOptions.BottomMargin = Convert.ToInt32(item["bottom"]);
            converter.PdfDocumentOptions.ShowHeader = false;
            converter.PdfDocumentOptions.GenerateSelectablePdf = true;
            converter.PdfDocumentOptions.JpegCompressionEnabled = false;
            converter.PdfDocumentOptions.JpegCompressionLevel = 0;
            // The header area is switched on only when its HTML is non-empty, overriding the false
            // set above. The footer below works the same way.
            if (!string.IsNullOrEmpty(item["headerHtml"]))
            {
                converter.PdfDocumentOptions.ShowHeader = true;
                converter.PdfHeaderOptions.AddHtmlToPdfArea(new HtmlToPdfArea(item["headerHtml"], ""));
                converter.PdfHeaderOptions.DrawHeaderLine = false;
            }
            if (!string.IsNullOrEmpty(item["footerHtml"]))
            {
                converter.PdfDocumentOptions.ShowFooter = true;
                converter.PdfFooterOptions.AddHtmlToPdfArea(new HtmlToPdfArea(item["footerHtml"], ""));
                converter.PdfFooterOptions.DrawFooterLine = false;
            }

            // The header key supplies the page body, not the header area.
            return converter.GetPdfBytesFromHtmlString(getHtmlStr(item["header"]), "");
        }
    }
}
