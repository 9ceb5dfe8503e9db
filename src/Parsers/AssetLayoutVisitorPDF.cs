/*
 * Writes one test asset into an iTextSharp document as a visitor. Visit adds a two-column table of
 * label and value rows, has one ResultLayoutVisitorPDF accept each test result and then add its
 * table, and adds a closing table and an optional signature image. Labels come from the context's
 * string resources, so they follow the app's language. Visit returns true in every case.
 */
using System.IO;
using Android.Content;
using Android.Support.V4.Content;
using iTextSharp.text;
using iTextSharp.text.pdf;
using _288Download.Models;

namespace _288Download.Parsers
{
    /*lays one asset into the PDF report: its details, applied parts, results table, comments, status and signature*/
    class AssetLayoutVisitorPDF : IAssetVisitor
    {
        /// <summary>
        /// The document is shared with the results visitor, so both add to the same report in call
        /// order. It must already be open, because iTextSharp refuses Add on a document that is not
        /// open.
        /// </summary>
        private Document pdf_;
        private Context thisContext;
        private Font labelFont, valueFont;

        public AssetLayoutVisitorPDF(Document PDF, Context context)
        {
            pdf_ = PDF;
            thisContext = context;

            // Both fonts are read from the app's internal files folder (Personal), so the TTF
            // files must be there before a report is built. CP1250 is the Central European code
            // page, and true embeds the font in the PDF.
            BaseFont regularBase = BaseFont.CreateFont(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf", BaseFont.CP1250, true);
            BaseFont boldBase = BaseFont.CreateFont(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Bold.ttf", BaseFont.CP1250, true);
            // Labels and values share one 9.5 point size, and only the typeface tells them apart.
            labelFont = new Font(boldBase, 9.5f, Font.NORMAL, Color.BLACK);
            valueFont = new Font(regularBase, 9.5f, Font.NORMAL, Color.BLACK);
        }

        public bool Visit(Asset asset)
        {
            PdfPTable details = new PdfPTable(2);
            // The label column gets a quarter of the width: parts 1 and 3 of a total of 4.
            details.SetWidths(new float[] { 1f, 3f });
            details.SpacingAfter = 10;
            addDetail(details, Resource.String.downloader_date, asset.date);
            addDetail(details, Resource.String.downloader_id, asset.id);
            // The joining space means this value is never empty, so this row always appears;
            // asset.instr must not be null here.
            addDetail(details, Resource.String.report_instrument, asset.instr.model + " " + asset.instr.serialno);
            addDetail(details, Resource.String.downloader_sc, asset.serviceCode);
            addDetail(details, Resource.String.downloader_site, asset.site);
            addDetail(details, Resource.String.downloader_location, asset.location);
            addDetail(details, Resource.String.downloader_make, asset.make);
            addDetail(details, Resource.String.downloader_model, asset.model);
            addDetail(details, Resource.String.downloader_description, asset.description);
            addDetail(details, Resource.String.downloader_serialno, asset.serialno);
            addDetail(details, Resource.String.downloader_client, asset.client);
            if (null != asset.appliedparts)
            {
                foreach (APSetup setup in asset.appliedparts)
                {
                    // Each applied part gets its own row under the same label, in list order, and
                    // a null list adds none.
                    addDetail(details, Resource.String.downloader_ap_abbrev, setup.module + " " + setup.type + " " + setup.connection);
                }
            }
            addDetail(details, Resource.String.downloader_user, asset.user);
            addDetail(details, Resource.String.downloader_testsequence, asset.testsequence);
            pdf_.Add(details);

            if (null != asset.testresults)
            {
                // addResultsTable runs once, after every result has been visited. With a null list
                // neither happens, and no results table is added.
                ResultLayoutVisitorPDF rv = new ResultLayoutVisitorPDF(pdf_, thisContext);
                foreach (ITestResult item in asset.testresults)
                {
                    item.Accept(rv);
                }
                rv.addResultsTable();
            }

            PdfPTable closing = new PdfPTable(2);
            closing.SetWidths(new float[] { 1f, 3f });
            closing.SpacingBefore = 10;
            // Null parts join as empty strings, so comments that are all null give an empty value,
            // and the row is skipped. Example: "ok", null, "fuse", null joins to "ok  fuse " and
            // trims to "ok  fuse", keeping the double space.
            addDetail(closing, Resource.String.downloader_comment, string.Join(" ", new[] { asset.comment1, asset.comment2, asset.comment3, asset.comment4 }).Trim());
            addDetail(closing, Resource.String.downloader_status, asset.status);
            pdf_.Add(closing);

            /*signature from the signature screen*/
            string signature = ContextCompat.GetExternalFilesDirs(Android.App.Application.Context, null)[0].Path + "/Ralrorex/288Download/image/signature.png";
            if (File.Exists(signature))
            {
                Image image = Image.GetInstance(signature);
                // ScaleToFit keeps the aspect ratio inside a 150 by 75 point box; for example, 600
                // by 200 becomes 150 by 50.
                image.ScaleToFit(150f, 75f);
                pdf_.Add(image);
            }
            return true;
        }

        private void addDetail(PdfPTable table, int label, string value)
        {
            // Both cells are skipped together, so the two-column table stays in label and value
            // pairs.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            PdfPCell labelCell = new PdfPCell(new Phrase(thisContext.GetString(label), labelFont));
            labelCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(labelCell);
            PdfPCell valueCell = new PdfPCell(new Phrase(value, valueFont));
            valueCell.Border = PdfPCell.NO_BORDER;
            table.AddCell(valueCell);
        }
    }
}
