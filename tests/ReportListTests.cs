/*
 * Tests the report list on the main screen. Three small PDF files are written to the reports
 * folder before the app starts. A tap on a report must send it to the printer, and a long press
 * must start ticking, after which delete removes only the ticked files.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ReportListTests : PhoneTest
    {
        /* three reports, listed newest name first: c, b, a */
        private void startWithReports()
        {
            Directory.CreateDirectory(reports);
            foreach (string name in new[] { "a", "b", "c" })
            {
                // Each file is the 12 bytes of "%PDF report " plus 30000 copies of its letter, so
                // 30012 bytes, the count the print check expects.
                File.WriteAllBytes(Path.Combine(reports, name + ".pdf"), System.Text.Encoding.ASCII.GetBytes("%PDF report " + new string(name[0], 30000)));
            }
            // One device with an empty download, so that startOnMain can choose device 0.
            pair("");
            startOnMain();
        }

        [Fact]
        public void ClickPrintsTheReport()
        {
            startWithReports();
            Assert.Contains("lvFiles 1: b.pdf", screen);
            run("item lvFiles 1");
            Assert.Contains("print job b.pdf: the printer got 30012 bytes", printed);
            Assert.Equal(File.ReadAllBytes(Path.Combine(reports, "b.pdf")), File.ReadAllBytes(Path.Combine(dir, "printer/b.pdf")));

            /* a report removed while it is listed: the print job is told that it failed */
            File.Delete(Path.Combine(reports, "a.pdf"));
            // Item 2 is a.pdf, whose file is now gone.
            run("item lvFiles 2");
            Assert.Contains("print job a.pdf: failed: ", printed);
        }

        [Fact]
        public void LongClickSelectsAndDeleteRemovesOnlyTheTickedReports()
        {
            startWithReports();
            // Deleting right after the long press must remove nothing, so the pressed item is not
            // ticked by the long press alone.
            run("longitem lvFiles 0", "click btDelete");
            Assert.Equal(3, Directory.GetFiles(reports).Length);

            // Taps toggle ticks. Item 0 is ticked and then unticked, leaving b.pdf and a.pdf
            // ticked.
            run("longitem lvFiles 0", "item lvFiles 0", "item lvFiles 2", "item lvFiles 0", "item lvFiles 1");
            Assert.Contains("lvFiles 0: [ ] | c.pdf\nlvFiles 1: [x] | b.pdf\nlvFiles 2: [x] | a.pdf", screen);
            run("click btDelete");
            Assert.Equal(new[] { Path.Combine(reports, "c.pdf") }, Directory.GetFiles(reports));
            Assert.Contains("lvFiles 0: c.pdf", screen);
            Assert.DoesNotContain("lvFiles 1", screen);
            Assert.DoesNotContain("btDelete", screen);
        }
    }
}
