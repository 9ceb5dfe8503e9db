/*
 * Base class for the UI tests. Each instance gives the phone a fresh temporary directory and
 * describes the paired 288+ devices as files in it (bluetooth.txt plus one deviceN.txt per
 * download). It then starts the app with Phone.Start, capturing everything the phone prints. Tests
 * send commands and poll the screen text and printed output until the text they expect appears.
 * Dispose quits the phone and deletes the directory. Tests in the assembly run one at a time,
 * since the stubs reach the phone through the static Phone.Current.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using PhoneHost;
using UglyToad.PdfPig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /* drives the app on the stand-in phone as a user does, in a PHONE_DIR of its own */
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory gives every test instance a new uniquely named directory with the
        /// prefix phone.
        /// </summary>
        protected readonly string dir = Directory.CreateTempSubdirectory("phone").FullName;
        private readonly StringWriter output = new StringWriter();
        protected Phone phone;

        /* what a 288+ sends: two assets with tests of each kind, one not stored */
        protected const string download3 = "Date,01/12/2026\nID,ASSET-001\nRalrorex 288+,SN12345\nService Code,SC01\nSite,Main Hospital\n"
            + "Location,Ward 3\nMake,Acme\nModel,Infuse 2000\nDescription,Infusion pump\nSerial No,IP-998\nClient,City Health\n"
            + "AP,1,BF,Single\nUser,J Smith\nTest Sequence,Class I BF\nVisual,Mains Normal,SFC None,,Pass,\n"
            + "Earth Bond 100mA,Mains Normal,SFC None,0.05,Pass,0.20,Ohm\nInsulation 500V,Mains Normal,SFC None,>200,Pass,2.0,MOhm\n"
            + "Earth Leakage,Mains Normal,SFC Open Neutral,120,Pass,1000,?A\nPolarity,Mains Normal,SFC None,,,Correct\n"
            + "Line Voltage,Mains Normal,SFC None,230.1,,,V\nUser Test,Normal None,V,12.0,Fail,15.0\nComment,Checked,Case cracked,,\nStatus,Fail\n\n"
            + "Not Stored\n\nDate,02/12/2026\nID,ASSET-002\nRalrorex 288+,SN12345\nDescription,Monitor\n"
            + "Enclosure Leakage Normal,Mains Reverse,SFC Open Earth,35,Pass,500,?A\nStatus,Pass\n\nEND OF DATA\n";

        /// <summary>
        /// Everything the phone has printed since start, so a check also matches text from earlier
        /// commands.
        /// </summary>
        protected string printed
        {
            get { lock (output) { return output.ToString(); } }
        }

        protected string screen
        {
            get { return phone.Ui(phone.Screen); }
        }

        protected string reports
        {
            get { return Path.Combine(dir, "external/Ralrorex/288Download/pdf"); }
        }

        /* a paired 288+ for each download given (a null download: a device that is off) */
        protected void pair(params string[] downloads)
        {
            // One line per download, for example "Ralrorex 288+ 0,00:11:22:33:44:00,device0.txt"
            // for the first.
            File.WriteAllLines(Path.Combine(dir, "bluetooth.txt"), downloads.Select((d, i) => "Ralrorex 288+ " + i + ",00:11:22:33:44:0" + i + ",device" + i + ".txt"));
            for (int i = 0; i < downloads.Length; i++)
            {
                if (downloads[i] != null)
                {
                    // Device files are written in Latin-1, and a null entry gets no file at all.
                    File.WriteAllText(Path.Combine(dir, "device" + i + ".txt"), downloads[i], System.Text.Encoding.Latin1);
                }
            }
        }

        protected void start()
        {
            // The phone writes through a synchronized wrapper around output, so its threads can
            // print while a test reads printed.
            phone = Phone.Start(typeof(_288Download.MainActivity).Assembly, dir, TextWriter.Synchronized(output));
        }

        /* a first run: help, then the device list, where the first device is chosen */
        protected void startOnMain()
        {
            start();
            waitFor("HelpActivity");
            // The first device in the list is chosen, and tvDeviceName on the main screen shows
            // that the app got there.
            run("click btContinue", "item lvDevices 0");
            waitFor("tvDeviceName");
        }

        protected void run(params string[] commands)
        {
            foreach (string command in commands)
            {
                phone.Command(command);
            }
        }

        protected void waitFor(string text, int seconds = 20)
        {
            // Polls every 50 ms up to seconds times 20, so the default 20 seconds is 400 polls.
            // The assert then fails with the combined text if it never appeared.
            for (int i = 0; i < seconds * 20 && !(screen + printed).Contains(text); i++)
            {
                Thread.Sleep(50);
            }
            Assert.Contains(text, screen + printed);
        }

        /* downloads from the chosen device; the signature screen is answered by the commands given */
        protected string download(params string[] signing)
        {
            // Counts the toast: pieces printed so far, so the loop below can wait for one new
            // toast.
            int toasts = printed.Split("toast: ").Length;
            // A test that left the signature screen open goes on from it without pressing download
            // again.
            if (!screen.Contains("SignatureActivity"))
            {
                run("click btDownload");
                waitFor("SignatureActivity");
            }
            run(signing);
            // Waits up to 400 polls of 50 ms for a new toast and does not fail on timeout.
            // SingleOrDefault then gives null for no report and throws for more than one, and
            // GetFiles throws if the reports folder was never made.
            for (int i = 0; i < 400 && printed.Split("toast: ").Length == toasts; i++)
            {
                Thread.Sleep(50);
            }
            return Directory.GetFiles(reports).SingleOrDefault();
        }

        protected static string pdfText(string file)
        {
            using (PdfDocument document = PdfDocument.Open(file))
            {
                // Joins the words of all pages with single spaces, so a table row reads as one
                // phrase, such as "Visual Normal None Pass".
                return string.Join(" ", document.GetPages().SelectMany(page => page.GetWords()).Select(word => word.Text));
            }
        }

        public void Dispose()
        {
            // phone is still null when start was never called.
            phone?.Command("quit");
            Directory.Delete(dir, true);
        }
    }
}
