/*
 * Builds a PDF asset report and writes it straight to a file beside the source path. The
 * constructor opens the file, picks the page size from the device locale, attaches the writer and
 * page-event handler, and opens the document. Each layoutAsset call adds a title and an optional
 * company block read from shared preferences, then hands the asset to a visitor that adds the
 * asset content. newPage starts a new page, and Write finishes the report by closing the document,
 * the writer and the file, so it must come after all layout calls.
 */
using System;
using System.Text;
using System.IO;

using Android.Content;

using iTextSharp.text;
using iTextSharp.text.pdf;

using _288Download.Models;
using _288Download.Reports;
using Console = System.Console;
using Android.Preferences;
using Android.Content.Res;

namespace _288Download.Parsers
{
    public class ParserOutputPDF : IParserOutput
    {
        private Context thisContext;
        private PdfWriter writer;
        private FileStream fs;
        private String PDFpath;

        public Document PDF { get { return pdf_; } }
        private Document pdf_ = new Document();
        
        public ParserOutputPDF(PageOptions po, String path, Context context)
        {
            thisContext = context;
            PDFpath = path;
            // Replace changes every "csv" in the whole path, not only the extension:
            // "/data/csv/a.csv" becomes "/data/pdf/a.pdf".
            PDFpath = PDFpath.Replace("csv", "pdf");
            // FileMode.Create overwrites any existing PDF at that path.
            fs = new FileStream(PDFpath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            Java.Util.Locale locale_ = Resources.System.Configuration.Locale;
            // US devices get Letter and every other country gets A4. Margins are in points: 22.5
            // left, right and bottom, and 27.5 at the top.
            if (locale_.Country == "US")
            {
                pdf_ = new Document(PageSize.Letter, 22.5f, 22.5f, 27.5f, 22.5f);
            }
            else
            {
                pdf_ = new Document(PageSize.A4, 22.5f, 22.5f, 27.5f, 22.5f);
            }
            // The writer is bound to the document before Open so that all content added later
            // streams into fs.
            writer = PdfWriter.GetInstance(pdf_, fs);
            pdf_.Open();
            PDFPageEventHandler event_ = new PDFPageEventHandler(context);
            writer.PageEvent = event_;
            // The handler is attached after Open, so it is called directly here to give the first
            // page its start-page handling as well.
            event_.OnStartPage(writer, pdf_);
        }
        
        public bool layoutAsset(Asset asset)        
        {
            // Preferences are read again on each call, so header changes take effect on the next
            // asset. A missing key yields an empty string, which the Trim checks below treat as
            // absent.
            ISharedPreferences preferences_ = PreferenceManager.GetDefaultSharedPreferences(thisContext);
            string addressOne_ = preferences_.GetString("addressOne", "");
            string addressTwo_ = preferences_.GetString("addressTwo", "");
            string postcode_ = preferences_.GetString("postcode", "");
            string phoneNumber_ = preferences_.GetString("phoneNumber", "");
            string companyName_ = preferences_.GetString("companyName", "");
            // custom fonts for PDF
            BaseFont regularFont_ = BaseFont.CreateFont(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf", BaseFont.CP1250, true);
            // Both fonts are loaded from the app's personal folder on every call, with CP1250
            // encoding and embedding enabled.
            BaseFont boldFont_ = BaseFont.CreateFont(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Montserrat-Bold.ttf", BaseFont.CP1250, true); 
            Font titleFont_ = new Font(boldFont_, 12.5f, Font.NORMAL, new Color(0, 156, 222));
            Paragraph title = new Paragraph(thisContext.GetString(Resource.String.asset_audit_report), titleFont_);
            title.SpacingAfter = 10;
            title.Alignment = Element.ALIGN_CENTER;
            pdf_.Add(title);
            // add the company name in the top right of the report before page
            if (companyName_.Trim().Length > 0)
            {
                // The two equal 1:1 columns hold the "report for" label on the left and the
                // company name on the right. Each later detail line pairs an empty left cell with
                // its value, so the values line up under the company name.
                PdfPTable table = new PdfPTable(2);
                table.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.DefaultCell.Border = PdfPCell.NO_BORDER;
                // widths for table cells
                float[] companywidths_ = new float[] {1f, 1f};
                table.SetWidths(companywidths_);
                Font detailFont_ = new Font(regularFont_, 9.5f, Font.NORMAL, Color.BLACK);
                PdfPCell reportForCell_ = new PdfPCell(new Phrase(thisContext.Resources.GetString(Resource.String.report_for), detailFont_));
                reportForCell_.Border = PdfPCell.NO_BORDER;
                reportForCell_.HorizontalAlignment = Element.ALIGN_RIGHT;
                PdfPCell companyNameCell_ = new PdfPCell(new Phrase(companyName_, detailFont_));
                companyNameCell_.Border = PdfPCell.NO_BORDER;
                table.AddCell(reportForCell_);
                table.AddCell(companyNameCell_);
                // address one
                if (addressOne_.Trim().Length > 0)
                {
                    PdfPCell addressOneCell_ = new PdfPCell(new Phrase(addressOne_, detailFont_));
                    addressOneCell_.Border = PdfPCell.NO_BORDER;
                    // A plain-text cell uses DefaultCell, whose border was removed above. Skipping
                    // it would shift the address into the left column.
                    table.AddCell("");
                    table.AddCell(addressOneCell_);
                }
                // address two
                if (addressTwo_.Trim().Length > 0)
                {
                    table.AddCell("");
                    PdfPCell addressTwoCell_ = new PdfPCell(new Phrase(addressTwo_, detailFont_));
                    addressTwoCell_.Border = PdfPCell.NO_BORDER;
                    table.AddCell(addressTwoCell_);
                }
                // post/zipcode
                if (postcode_.Trim().Length > 0)
                {
                    table.AddCell("");
                    PdfPCell zipCell_ = new PdfPCell(new Phrase(postcode_, detailFont_));
                    zipCell_.Border = PdfPCell.NO_BORDER;
                    table.AddCell(zipCell_);
                }
                // phone numbers
                if (phoneNumber_.Trim().Length > 0)
                {
                    table.AddCell("");
                    PdfPCell phoneCell_ = new PdfPCell(new Phrase(phoneNumber_, detailFont_));
                    phoneCell_.Border = PdfPCell.NO_BORDER;
                    table.AddCell(phoneCell_);
                }
                // add table to document
                pdf_.Add(table);
            }
            // The visitor adds the asset's own content after the header, and its result becomes
            // the return value of layoutAsset.
            AssetLayoutVisitorPDF layoutVisitor = new AssetLayoutVisitorPDF(pdf_, thisContext);
            return asset.Accept(layoutVisitor);
        }
        
        public bool newPage()
        {            
            pdf_.NewPage();
            return true;
        }

        /// <summary>
        /// Write closes the document first so iText flushes the final page, then closes the writer.
        /// fs is closed in finally even if either close throws. On failure, Write prints the
        /// message to the console and returns false.
        /// </summary>
        public bool Write(Stream stream)
        {
            bool ret = false;
            try
            {
                pdf_.Close();
                writer.Close();
                ret = true;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally
            {
                fs.Close();
            }
            return ret;
        }
    }
}
