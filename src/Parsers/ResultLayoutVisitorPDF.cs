/*
 * Renders test results as rows of a six-column PDF table and adds that table to a document that
 * the caller supplies. The constructor loads the font, builds the table with its header row and
 * stores the Android context, which is used to look up localized text. Each Visit overload then
 * appends one six-cell row for its result type, shading alternate rows. Callers add the finished
 * table with addResultsTable, and resetResultsTable starts a fresh, header-less table and writes a
 * spacer to the document.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using _288Download.Helpers;
using _288Download.Models;
using System;
using System.Collections.Generic;
using _288Download;


namespace _288Download.Parsers
{
    /// <summary>
    /// Visitor that turns each result type into one table row; the overloads differ only in how
    /// they fill the first four cells.
    /// </summary>
    class ResultLayoutVisitorPDF : ITestResultVisitor
    {
        /// <summary>
        /// Target document; the constructor does not open it, and both addResultsTable and
        /// resetResultsTable write into it directly.
        /// </summary>
        private Document pdf_;
        /// <summary>
        /// Static, so every instance shares one table: constructing a second visitor or calling
        /// resetResultsTable replaces the table for all instances.
        /// </summary>
        private static PdfPTable testTypeTable;
        /// <summary>
        /// Source of localized header, status and info strings through GetString.
        /// </summary>
        private Android.Content.Context thisContext;
        /// <summary>
        /// Both fonts come from the same embedded base font; table cells are 8.5 pt black and
        /// header cells are 9.5 pt white.
        /// </summary>
        private iTextSharp.text.Font tableFont, headerFont;
        /// <summary>
        /// Count of data rows written; its parity picks the row shading, and resetResultsTable does
        /// not zero it, so shading continues across tables.
        /// </summary>
        private int resultRow;

        /// <summary>
        /// Adds the shared table to the document as it stands at the moment of the call, so all
        /// rows should be visited before this is called.
        /// </summary>
        public void addResultsTable()
        {  
            pdf_.Add(testTypeTable);
        }

        /// <summary>
        /// Builds the fonts and the table, and writes a header row of six localized titles.
        /// </summary>
        public ResultLayoutVisitorPDF(Document PDF, Android.Content.Context context)
        {
            pdf_ = PDF;

            // Loads Montserrat-Regular.ttf from the app's Personal folder with CP1250 encoding and
            // embedding turned on; the font file has to exist there or the constructor fails.
            BaseFont regularBase = BaseFont.CreateFont(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Montserrat-Regular.ttf", BaseFont.CP1250, true);

            // The six columns must match the six cells each Visit method adds, because PdfPTable
            // wraps cells into rows by count.
            testTypeTable = new PdfPTable(6);

            // Relative widths that add up to 6.0, so the first column gets 1.7/6, about 28% of the
            // table width, and the last gets .5/6, about 8%.
            float[] widths = new float[] { 1.7f, 0.75f, 1.15f, 0.65f, 1.25f, .5f};
            testTypeTable.SetWidths(widths);

            thisContext = context;

            tableFont = new Font(regularBase, 8.5f, Font.NORMAL, Color.BLACK);
            headerFont = new Font(regularBase, 9.5f, Font.NORMAL, Color.WHITE);

            PdfPCell headercell;

            // All six header cells use the same background colour with white borders; their order
            // sets the column titles in the order of the widths.
            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.TestDetails_Term_Status), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);

            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.idTestInfoIdFragmentPass), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);

            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.idPdfResultMeasurement), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);

            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.idTesting_Result), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);

            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.idTestResultFragmentTest), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);

            headercell = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.idMeasurement_Overall_Status), headerFont));
            headercell.BackgroundColor = new Color(0, 156, 222);
            headercell.BorderColor = Color.WHITE;
            testTypeTable.AddCell(headercell);
        }

        private void layoutAssetTraceVariables()
        {
        }


        /// <summary>
        /// Replaces the shared table with an empty one using the same widths but no header row,
        /// then adds a paragraph to the document whose 50-unit leading and non-breaking space make
        /// a vertical gap.
        /// </summary>
        public void resetResultsTable()
        {
            testTypeTable = new PdfPTable(6);
            
            float[] widths = new float[] { 1.7f, 0.75f, 1.15f, 0.65f, 1.25f, .5f};
            testTypeTable.SetWidths(widths);
           
            // A non-breaking space is used so the paragraph has content and its leading takes
            // effect.
            pdf_.Add(new iTextSharp.text.Paragraph(50.0f, "\u00A0"));
        }

        #region PDF Display Result
        /// <summary>
        /// Writes one polarity result row in the order type, Mains, SFC, status, measured value
        /// with units, threshold.
        /// </summary>
        public void Visit(TestResultPolarity tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            // Even rows, including row 0, get the light background and odd rows get white; every
            // cell in a row uses the same resultRow value, so the whole row shares one shade.
            cell1.BackgroundColor = (resultRow % 2 == 0 ?new Color( 178, 209, 222) : Color.WHITE);            
            
            testTypeTable.AddCell(cell1);

            // Split() with no arguments splits on whitespace and the code keeps the second token,
            // so "A B C" shows "B"; a null or empty Mains shows "-", and a Mains with no
            // whitespace throws because index 1 is out of range.
            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell2);

            // Removes the first whitespace-delimited token plus the one separator after it, so "ab
            // cd ef" shows "cd ef"; a value with no whitespace makes Remove go past the end and
            // throw, and a leading space gives an empty first token, so only that one character is
            // removed.
            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0,tr.SFC.Split()[0].Length+1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);           
            
            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);

            testTypeTable.AddCell(cell4);

            // Joins value and units with a space; if getUnits returns null the text becomes the
            // value followed by a trailing space.
            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);
            

            // Advances the row parity only after all six cells are added, so the next row gets the
            // other shade.
            resultRow++;
        }

        /// <summary>
        /// Same layout as the polarity row, except that the status cell always shows the localized
        /// info text instead of mapping OverallResult.
        /// </summary>
        public void Visit(TestResultInfo tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            // Uses " - " with surrounding spaces as the empty marker, unlike the plain "-" in the
            // other overloads.
            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : " - ", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0, tr.SFC.Split()[0].Length + 1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);            
            
            testTypeTable.AddCell(cell3);

            // Info rows carry no pass or fail value, so this column shows a fixed string.
            PdfPCell cell4 = new PdfPCell(new Phrase(thisContext.GetString(Resource.String.TestResult_Info), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);          
            
            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);

            resultRow++;
        }

        /// <summary>
        /// Explicit interface implementation, so it is reached only through an ITestResultVisitor
        /// reference; the row layout matches the polarity row.
        /// </summary>
        void ITestResultVisitor.Visit(TestResultVisual tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0, tr.SFC.Split()[0].Length + 1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);

            resultRow++;
        }

        /// <summary>
        /// Unlike the other rows, Mains and SFC are printed whole without token trimming, so values
        /// with no whitespace do not throw here.
        /// </summary>
        void ITestResultVisitor.Visit(TestResultCustom tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);

            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);
            

            resultRow++;
        }

        /// <summary>
        /// Leakage row; its layout and splitting rules match the polarity row.
        /// </summary>
        void ITestResultVisitor.Visit(TestResultLeakage tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0, tr.SFC.Split()[0].Length + 1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
                       
            testTypeTable.AddCell(cell6);

            resultRow++;
        }

        /// <summary>
        /// Insulation row; its layout and splitting rules match the polarity row.
        /// </summary>
        void ITestResultVisitor.Visit(TestResultInsulation tr)
        {
            PdfPCell cell1 = new PdfPCell(new Phrase(tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0, tr.SFC.Split()[0].Length + 1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);

            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);

            resultRow++;
        }

        /// <summary>
        /// Earth bond row; only the first cell differs, with the type text rewritten for the
        /// Italian locale.
        /// </summary>
        void ITestResultVisitor.Visit(TestResultEarthBond tr)
        {
            // An empty string marks that no replacement was made, and the cell then falls back to
            // tr.Type.
            string tempString = "";

            // The rewrite runs only when the preferred locale is exactly "it" and the type
            // contains "Continuità"; it replaces every 'à' in the type, not only the one in that
            // word.
            if(LanguageHelper.GetPrefLocale() == "it")
            {
                if(tr.Type.Contains("Continuità"))
                {
                    tempString = tr.Type.Replace('à', 'a');
                }
            }

            // The accented letter is swapped for plain 'a' before the text is rendered with the
            // CP1250-encoded font.
            PdfPCell cell1 = new PdfPCell(new Phrase(tempString.Length > 0 ? tempString : tr.Type, tableFont));
            cell1.BorderColor = Color.WHITE;
            cell1.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell1);

            PdfPCell cell2 = new PdfPCell(new Phrase(tr.Mains?.Length > 0 ? tr.Mains.Split()[1] : "-", tableFont));
            cell2.BorderColor = Color.WHITE;
            cell2.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell2);

            PdfPCell cell3 = new PdfPCell(new Phrase(tr.SFC?.Length > 0 ? tr.SFC.Remove(0, tr.SFC.Split()[0].Length + 1) : "-", tableFont));
            cell3.BorderColor = Color.WHITE;
            cell3.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell3);

            PdfPCell cell4 = new PdfPCell(new Phrase(getTestStatus(tr.OverallResult), tableFont));
            cell4.BorderColor = Color.WHITE;
            cell4.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
           
            testTypeTable.AddCell(cell4);

            PdfPCell cell5 = new PdfPCell(new Phrase(tr.MeasuredValue + " " + getUnits(tr.Units), tableFont));
            cell5.BorderColor = Color.WHITE;
            cell5.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell5);

            PdfPCell cell6 = new PdfPCell(new Phrase(tr.Threshhold, tableFont));
            cell6.BorderColor = Color.WHITE;
            cell6.BackgroundColor = (resultRow % 2 == 0 ? new Color(178, 209, 222) : Color.WHITE);
            
            testTypeTable.AddCell(cell6);

            resultRow++;
        }
        #endregion

        #region Utility

        /// <summary>
        /// Maps a status to localized text: only pass and skipped have their own strings, and every
        /// other value, including any status added to the enum later, shows the fail text.
        /// </summary>
        private string getTestStatus(eTestStatus testStatus)
        {
            switch (testStatus)
            {
                case eTestStatus.STATUS_PASS:
                    return thisContext.GetString(Resource.String.idTesting_Pass);
                case eTestStatus.STATUS_SKIPPED_TEST:
                    return thisContext.GetString(Resource.String.idTestResult_Skipped);
                default:
                    return thisContext.GetString(Resource.String.idTesting_Fail);
            }
        }

        /// <summary>
        /// Swaps each '?' in the units for 'µ', so "?A" becomes "µA"; null or empty units are
        /// returned unchanged.
        /// </summary>
        private string getUnits(string Units)
        {
            if (!string.IsNullOrEmpty(Units) && Units.Contains("?"))
            {
                return Units.Replace("?", "µ");
            }
            return Units;
        }

        #endregion
    }
}
