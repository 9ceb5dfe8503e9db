/*
 * Handles iTextSharp page events for generated reports. Every override except OnStartPage just
 * calls the base class. OnStartPage copies two font files from the app assets into the personal
 * folder the first time it runs and builds an embedded CP1250 font from the regular one. It then
 * draws a header image and a centred title into a template near the bottom of each page. It also
 * places a customer logo in the top right corner when that image file exists. The Context given to
 * the constructor supplies the assets and the title string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Android.Content;
using System.IO;

namespace _288Download.Reports
{
    public class PDFPageEventHandler : PdfPageEventHelper
    {
        /// <summary>
        /// Used only in OnStartPage to open asset streams and read the header string resource.
        /// </summary>
        Context context;

        public PDFPageEventHandler(Context c)
        {
            context = c;
        }

        public override void OnChapter(PdfWriter writer, Document document, float paragraphPosition, Paragraph title)
        {
            base.OnChapter(writer, document, paragraphPosition, title);
        }

        public override void OnChapterEnd(PdfWriter writer, Document document, float position)
        {
            base.OnChapterEnd(writer, document, position);
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            base.OnEndPage(writer, document);
        }

        public override void OnGenericTag(PdfWriter writer, Document document, Rectangle rect, string text)
        {

            base.OnGenericTag(writer, document, rect, text);
        }

        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            base.OnOpenDocument(writer, document);
        }

        public override void OnParagraph(PdfWriter writer, Document document, float paragraphPosition)
        {
            base.OnParagraph(writer, document, paragraphPosition);
        }

        public override void OnParagraphEnd(PdfWriter writer, Document document, float paragraphPosition)
        {
            base.OnParagraphEnd(writer, document, paragraphPosition);
        }

        public override void OnSection(PdfWriter writer, Document document, float paragraphPosition, int depth, Paragraph title)
        {
            base.OnSection(writer, document, paragraphPosition, depth, title);
        }

        public override void OnSectionEnd(PdfWriter writer, Document document, float position)
        {
            base.OnSectionEnd(writer, document, position);
        }

        public override void OnStartPage(PdfWriter writer, Document document)
        {
            /*Create Font used throughout the report*/
            if (!File.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf"))
            {
                Stream input = context.Assets.Open("fonts/Montserrat-Regular.ttf");
                FileStream output = System.IO.File.Create(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf");
                input.CopyTo(output);
                input.Close();
                output.Close();

                Stream input2 = context.Assets.Open("fonts/Montserrat-Bold.ttf");
                FileStream output2 = System.IO.File.Create(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Bold.ttf");
                input2.CopyTo(output2);
                input2.Close();
                output2.Close();
            }

            // Loads the font from the copied file with the CP1250 code page and embedding on, so
            // the PDF carries the glyphs itself.
            BaseFont bf = BaseFont.CreateFont(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf", BaseFont.CP1250, true);
            /*ralrorex logo and header*/
            string pngFile = Android.Support.V4.Content.ContextCompat.GetExternalFilesDirs(Android.App.Application.Context, null)[0].Path + "/Ralrorex/288Download/image/pdfImageNew.png";
            string customerLogoPath = Android.Support.V4.Content.ContextCompat.GetExternalFilesDirs(Android.App.Application.Context, null)[0].Path + "/Ralrorex/288Download/image/customerLogo.png";

            Rectangle page = document.PageSize;
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(pngFile);
            // Scales the image to 10 percent of its native size.
            image.ScalePercent(10f);
            image.SetAbsolutePosition(30f, 5f);
            var cb = writer.DirectContent;
            // The template is 10 percent of the page height; for an 842-point-tall page that is
            // 84.2 points.
            var currentHeight = (page.Height / 100) * 10f;
            var template = cb.CreateTemplate(page.Width, currentHeight);
            template.AddImage(image);
            Font titleFont = new Font(bf, 7, Font.NORMAL, iTextSharp.text.Color.BLACK);
            // Draws the title in 7-point type, centred at half the page width and 8 points above
            // the template's bottom edge.
            ColumnText.ShowTextAligned(template, Element.ALIGN_CENTER, new Phrase(context.Resources.GetString(Resource.String.report_header_1), titleFont), page.Width / 2, 8, 0);
            template.BoundingBox.EnableBorderSide(1);
            // PDF coordinates grow upward from the bottom, so placing the template at y 10 puts
            // the image and title near the page's bottom edge.
            cb.AddTemplate(template, 0f, 10);

            /*display customer logo if available*/
            if (File.Exists(customerLogoPath))
            {
                iTextSharp.text.Image imgCustomer = iTextSharp.text.Image.GetInstance(customerLogoPath);
                imgCustomer.ScaleAbsolute(80, 45);
                // Fixed at 80 by 45 points with a 20-point right gap and 10-point top gap; on a
                // 595 by 842 page the corner is at 495, 787.
                imgCustomer.SetAbsolutePosition(page.Width - 80 - 20, page.Height - 45 - 10);
                document.Add(imgCustomer);
            }
            // The base call comes last, after the header and logo are added.
            base.OnStartPage(writer, document);
        }
    }
}
