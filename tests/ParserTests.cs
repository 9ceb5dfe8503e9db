/*
 * Tests the CSV parser and LanguageHelper directly, without going through the screens. Each test
 * writes a download to download.csv in the phone directory and parses it, either into the HTML
 * output or into a collector that keeps every laid-out asset. It then checks the assets, the
 * result types and statuses, and the fields read from each test line.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using _288Download.Helpers;
using _288Download.Models;
using _288Download.Parsers;
using Xunit;

namespace Tests
{
    public class ParserTests : PhoneTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own phone and
        /// directory. The parser's static context is set here before any test calls Parse.
        /// </summary>
        public ParserTests()
        {
            start();
            ParserCSVFull.context = Application.Context;
        }

        /* keeps the assets that the parser lays out */
        private class Assets : IParserOutput
        {
            public List<Asset> laidOut = new List<Asset>();

            /// <summary>
            /// Every call reports success. Only layoutAsset keeps anything, and Write ignores the
            /// stream it is given.
            /// </summary>
            public bool layoutAsset(Asset asset)
            {
                laidOut.Add(asset);
                return true;
            }

            public bool newPage()
            {
                return true;
            }

            public bool Write(Stream stream)
            {
                return true;
            }
        }

        /// <summary>
        /// Each call overwrites the same download.csv in the phone directory.
        /// </summary>
        private string file(string download)
        {
            string path = Path.Combine(dir, "download.csv");
            File.WriteAllText(path, download);
            return path;
        }

        /// <summary>
        /// Wraps the given test lines in one asset, A1, with its instrument line and a Status line,
        /// ending in an empty line. For example, results("Visual,...\n") parses "ID,A1\nRalrorex
        /// 288+,SN1\nVisual,...\nStatus,Pass\n\n". The helper asserts that exactly one asset was
        /// laid out and returns its results in file order.
        /// </summary>
        private List<ITestResult> results(string tests)
        {
            var output = new Assets();
            Assert.True(new ParserCSVFull().Parse(file("ID,A1\nRalrorex 288+,SN1\n" + tests + "Status,Pass\n\n"), output));
            return Assert.Single(output.laidOut).testresults;
        }

        [Fact]
        public void HtmlOutputHoldsEachAssetWithItsDetailsAppliedPartsAndTests()
        {
            var html = new ParserOutputHTML(new PageOptions(595, 842));
            Assert.True(new ParserCSVFull().Parse(file(download3), html));
            string text = html.HTML.DocumentNode.OuterHtml;
            // The AP line "AP,1,BF,Single" is expected joined with no spaces as "1BFSingle". The
            // second asset's test type keeps "Normal" in its name, since that word is part of the
            // line's first field.
            foreach (string shown in new[] { "<h1>Asset ID: ASSET-001</h1>", "<p>Description: Infusion pump</p><p>Client: City Health</p><p>Site: Main Hospital</p>"
                + "<p>Location: Ward 3</p><p>Make: Acme</p><p>Model: Infuse 2000</p><p>Serial No: IP-998</p><p>Service Code: SC01</p>",
                "<h2>Applied Parts</h2><p>AP: 1BFSingle</p>", "<div>Test Type: Visual</div><div>Test Type: Earth Bond 100mA</div><div>Test Type: Insulation 500V</div>"
                + "<div>Test Type: Earth Leakage</div><div>Test Type: Polarity</div><div>Test Type: Line Voltage</div><div>Test Type: User Test</div>",
                "<h1>Asset ID: ASSET-002</h1>", "<p>Description: Monitor</p><div>Test Type: Enclosure Leakage Normal</div>" })
            {
                Assert.Contains(shown, text);
            }
        }

        [Fact]
        public void SplitCsvKeepsEmptyAndQuotedFields()
        {
            // Empty fields are kept, including a trailing one after the last comma. A comma inside
            // double quotes does not split, and the quotes stay in the field.
            Assert.Equal(new[] { "Visual", "", "SFC None", "" }, ParserCSVFull.SplitCSV("Visual,,SFC None,"));
            Assert.Equal(new[] { "Comment", "\"a, b\"", "c" }, ParserCSVFull.SplitCSV("Comment,\"a, b\",c"));
        }

        [Fact]
        public void EachKindOfTestLineIsReadWithItsResult()
        {
            // Nine lines, one of each kind. Polarity has no result field, and its sixth field
            // decides the status. Line Voltage with an empty result is read as information. User
            // Test uses its own field layout.
            List<ITestResult> read = results("Visual,Mains Normal,SFC None,,Fail,\nEarth Bond 100mA,Mains Normal,SFC None,0.35,Fail,0.20,Ohm\n"
                + "Insulation 250V,Mains Normal,SFC None,>200,Pass,2.0,MOhm\nEarth Leakage,Mains Reverse,SFC Open Neutral,120,Pass,1000,?A\n"
                + "Line Voltage,Mains Normal,SFC None,230.1,,,V\nPolarity,Mains Normal,SFC None,,,Correct\nPolarity,Mains Normal,SFC None,,,Reversed\n"
                + "User Test,Normal Open,V,12.0,Pass,15.0\nUser Test,Normal,A,3,Fail,2\n");
            Assert.Equal(new[] { typeof(TestResultVisual), typeof(TestResultEarthBond), typeof(TestResultInsulation), typeof(TestResultLeakage), typeof(TestResultInfo),
                typeof(TestResultPolarity), typeof(TestResultPolarity), typeof(TestResultCustom), typeof(TestResultCustom) }, read.ConvertAll(r => r.GetType()));
            // Correct polarity passes and Reversed fails. Line Voltage gets STATUS_INFO because
            // its result field is empty.
            Assert.Equal(new[] { eTestStatus.STATUS_FAIL, eTestStatus.STATUS_FAIL, eTestStatus.STATUS_PASS, eTestStatus.STATUS_PASS, eTestStatus.STATUS_INFO,
                eTestStatus.STATUS_PASS, eTestStatus.STATUS_FAIL, eTestStatus.STATUS_PASS, eTestStatus.STATUS_FAIL }, read.ConvertAll(r => r.OverallResult));
            // Measurement lines read as name, mains, SFC, measured value, result, limit, units.
            // For Earth Bond that gives 0.35 measured, Fail, a 0.20 limit and Ohm.
            Assert.Equal(new[] { "0.35", "Ohm", "0.20", "Mains Normal", "SFC None" }, new[] { read[1].MeasuredValue, read[1].Units, read[1].Threshhold, read[1].Mains, read[1].SFC });
            // For the leakage result, the SFC field is read through SingleFaultCondition.
            Assert.Equal(new[] { "120", "?A", "1000", "Mains Reverse", "SFC Open Neutral" }, new[] { read[3].MeasuredValue, read[3].Units, read[3].Threshhold, read[3].Mains, ((TestResultLeakage)read[3]).SingleFaultCondition });
            // An empty limit field gives a null threshold, not an empty string.
            Assert.Equal(new[] { "230.1", "V", null }, new[] { read[4].MeasuredValue, read[4].Units, read[4].Threshhold });
            Assert.Equal("Reversed", ((TestResultPolarity)read[6]).Polarity);
            // In User Test, "Normal Open" splits into mains Normal and SFC Open, and the third
            // field, V, becomes the units.
            Assert.Equal(new[] { "Normal", "Open", "12.0", "V", "15.0" }, new[] { read[7].Mains, read[7].SFC, read[7].MeasuredValue, read[7].Units, read[7].Threshhold });
            // A mains field with no second word leaves SFC as an empty string.
            Assert.Equal(new[] { "Normal", "" }, new[] { read[8].Mains, read[8].SFC });
        }

        [Fact]
        public void GermanDownloadIsReadWithTheGermanResultWords()
        {
            // Switching the resources to German makes the parser read Bestanden and Nicht
            // bestanden as the results, with OK passing the polarity and Netzspannung read as
            // information.
            LanguageHelper.GetUpdatedResources(Application.Context, "de");
            List<ITestResult> read = results("Schutzleiter 100mA,Netz Normal,SFC Keiner,0.07,Bestanden,0.20,Ohm\nErdableitstrom,Netz Normal,SFC Offen,150,Nicht bestanden,1000,?A\n"
                + "Polarität,Netz Normal,SFC Keiner,,,OK\nNetzspannung,Netz Normal,SFC Keiner,230,,,V\n");
            Assert.Equal(new[] { eTestStatus.STATUS_PASS, eTestStatus.STATUS_FAIL, eTestStatus.STATUS_PASS, eTestStatus.STATUS_INFO }, read.ConvertAll(r => r.OverallResult));
        }

        [Fact]
        public void LastAssetWithNoEmptyLineAfterItIsLaidOut()
        {
            var output = new Assets();
            // The second asset ends at END OF DATA with no empty line before it, and it must still
            // be laid out after A1.
            Assert.True(new ParserCSVFull().Parse(file("ID,A1\nRalrorex 288+,SN1\nStatus,Pass\n\nID,A2\nRalrorex 288+,SN1\nStatus,Pass\nEND OF DATA\n"), output));
            Assert.Equal(new[] { "A1", "A2" }, output.laidOut.ConvertAll(asset => asset.id));
        }

        [Fact]
        public void EndOfDataIsFoundInEveryLanguageAndTellsTheLanguage()
        {
            // The French end marker is found even with CRLF line endings, and it also sets the
            // detected language. With no end marker, the check fails and the language is UNKNOWN.
            Assert.True(LanguageHelper.CheckEndOfData("Status,Pass\r\n\r\nFin des données\r\n"));
            Assert.Equal(LanguageHelper.LANGUAGE.FRENCH, LanguageHelper.DetectIncomingLanguage("Status,Pass\r\n\r\nFin des données\r\n"));
            Assert.False(LanguageHelper.CheckEndOfData("Status,Pass\n"));
            Assert.Equal(LanguageHelper.LANGUAGE.UNKNOWN, LanguageHelper.DetectIncomingLanguage("Status,Pass\n"));
        }
    }
}
