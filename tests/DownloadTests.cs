/*
 * End-to-end download tests that run the app on a PhoneHost phone. Each test pairs a device whose
 * file holds a 288+ CSV download, starts on the main screen, presses download and answers the
 * signature screen by commands. It then checks the files left under external/Ralrorex/288Download,
 * the toasts and screen text, and the words and images of the PDF that was written.
 */
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Xunit;

namespace Tests
{
    public class DownloadTests : PhoneTest
    {
        /// <summary>
        /// Opens the report and treats it as signed when page one holds any image whose width in
        /// samples is other than 400; a page with no images, or with only 400-wide images, counts
        /// as unsigned.
        /// </summary>
        private bool signed(string report)
        {
            using (PdfDocument document = PdfDocument.Open(report))
            {
                return document.GetPage(1).GetImages().Any(image => image.WidthInSamples != 400);
            }
        }

        [Fact]
        public void DownloadBecomesASignedReport()
        {
            pair(download3);
            startOnMain();
            // The draw command gives the pad one stroke through three points before Save; download
            // returns the only PDF in the reports folder, or null if there is none.
            string report = download("draw signatureView 10,10 100,80 200,20", "click SaveButton");
            // The raw download must be kept unchanged as the single file in the csv folder, beside
            // the PDF.
            Assert.Equal(download3, File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "external/Ralrorex/288Download/csv")).Single()));
            Assert.Contains("toast: Report created", printed);
            Assert.True(File.Exists(Path.Combine(dir, "external/Ralrorex/288Download/image/signature.png")));
            Assert.Contains("tvStatus: Disconnected", screen);
            Assert.Contains("lvFiles 0: " + Path.GetFileName(report), screen);

            string text = pdfText(report);
            foreach (string shown in new[] { "Report made with the Ralrorex 288+ Downloader", "Asset Test Report", "Date 01/12/2026", "ID ASSET-001",
                "Instrument Ralrorex 288+ SN12345", "Service Code SC01", "Site Main Hospital", "Location Ward 3", "Make Acme", "Model Infuse 2000",
                "Description Infusion pump", "Serial No IP-998", "Client City Health", "AP 1 BF Single", "User J Smith", "Test Sequence Class I BF",
                "Test Mains SFC Result Measurement Limit", "Visual Normal None Pass", "Earth Bond 100mA Normal None Pass 0.05 Ohm 0.20",
                "Insulation 500V Normal None Pass >200 MOhm 2.0", "Earth Leakage Normal Open Neutral Pass 120 µA 1000", "Polarity Normal None Pass",
                "Line Voltage Normal None Info 230.1 V", "User Test Normal None Fail 12.0 V 15.0", "Comment Checked Case cracked", "Status Fail",
                "Date 02/12/2026", "ID ASSET-002", "Description Monitor", "Enclosure Leakage Normal Reverse Open Earth Pass 35 µA 500", "Status Pass" })
            {
                Assert.Contains(shown, text);
            }
            // download3 has a Not Stored marker between its two assets; that text must not reach
            // the report, while both assets around it do.
            Assert.DoesNotContain("Not Stored", text);
            Assert.True(signed(report));
        }

        [Fact]
        public void UnreadableAssetsAreLeftOutAndADownloadWithoutAssetsMakesNoReport()
        {
            // SHORT's Earth Bond line stops after the result, with five fields where download3's
            // has seven. The test expects that asset to be left out and GOOD to be kept.
            pair("Not Stored\n\nID,SHORT\nRalrorex 288+,SN1\nEarth Bond 100mA,Mains Normal,SFC None,0.05,Pass\nStatus,Pass\n\n"
                + "ID,GOOD\nRalrorex 288+,SN1\nVisual,Mains Normal,SFC None,,Pass,\nStatus,Pass\n\nEND OF DATA\n");
            startOnMain();
            // No stroke is drawn here, so Save brings up the blank-signature question, which
            // Continue answers.
            string text = pdfText(download("click SaveButton", "press Continue"));
            Assert.Contains("ID GOOD", text);
            Assert.DoesNotContain("SHORT", text);

            // The next download from device 0 now holds only the Not Stored marker and the end
            // marker, so it has no asset at all.
            File.WriteAllText(Path.Combine(dir, "device0.txt"), "Not Stored\n\nEND OF DATA\n");
            run("wait 1.1");
            download("click SaveButton", "press Continue");
            // The return value of download is ignored above because the first report is still in
            // the folder; a single file there shows that no second PDF was made.
            Assert.Single(Directory.GetFiles(reports));
            Assert.Contains("toast: No stored test in the download: no report made", printed);
        }

        [Fact]
        public void DeviceThatIsOffFailsAndBluetoothOffShowsTheErrorDialog()
        {
            // One null download lists device 0 in bluetooth.txt but writes no device0.txt, which
            // pair treats as a device that is off.
            pair(new string[] { null });
            startOnMain();
            run("click btDownload");
            waitFor("tvStatus: Connection failed");
            Assert.DoesNotContain("SignatureActivity", screen);

            // With bluetooth.txt removed, pressing download is expected to give the Bluetooth-off
            // dialog, and OK to open the system Bluetooth settings screen.
            File.Delete(Path.Combine(dir, "bluetooth.txt"));
            run("click btDownload");
            Assert.Contains("dialog: Bluetooth is off: Turn Bluetooth on to download from the 288+. [OK][Cancel]", screen);
            run("press OK");
            Assert.Contains("system screen: android.settings.BLUETOOTH_SETTINGS", printed);
        }

        [Fact]
        public void BlankSignatureAsksFirstAndContinuesWithoutSignature()
        {
            pair(download3);
            startOnMain();
            run("click btDownload");
            waitFor("SignatureActivity");
            // Save on a blank pad followed by Abort must leave the signature screen open with no
            // dialog. download then skips pressing btDownload because that screen is still shown.
            run("click SaveButton", "press Abort");
            Assert.Contains("SignatureActivity", screen);
            Assert.DoesNotContain("dialog", screen);
            string report = download("click SaveButton", "press Continue");
            Assert.Contains("ID ASSET-001", pdfText(report));
            Assert.False(signed(report));
        }
    }
}
