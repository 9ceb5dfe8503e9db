/*
 * Runs the downloader's main screen, which has a download button and a list of the PDF reports
 * already made. Pressing Download either sends the user to choose a Bluetooth device or opens a
 * new connection to the saved address. Text that arrives through displayData is collected in
 * receivedData until LanguageHelper recognises the end of the data. The collected text is then
 * written to a timestamped CSV, and the signature screen is opened. Its result leads to
 * makeReport, which parses that CSV into a PDF. The csvFile and connection fields carry the state
 * between these steps, and the report list is rebuilt on every resume.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Print;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using _288Download.Adapters;
using _288Download.Bluetooth;
using _288Download.Helpers;
using _288Download.Parsers;

namespace _288Download
{
    [Activity(Label = "Ralrorex 288+ Downloader", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class MainActivity : BaseActivity
    {
        /// <summary>
        /// OnActivityResult compares against this request code, so only the return from
        /// SignatureActivity can start a report.
        /// </summary>
        private const int SIGNATURE_REQUEST = 1;
        private BluetoothConnection connection;
        /// <summary>
        /// Holds every chunk of one download. It is cleared together with receivedLines when
        /// Download is pressed, so a new download never carries text over from the previous one.
        /// </summary>
        private StringBuilder receivedData = new StringBuilder();
        private int receivedLines;
        /// <summary>
        /// Path of the CSV still waiting for its report. It is set when the end of the data arrives
        /// and set back to null after makeReport, so a later activity result with nothing pending
        /// makes no report.
        /// </summary>
        private string csvFile;
        private FileListAdapter fileAdapter;
        private ListView fileList;
        private TextView tvStatus;
        private Button btDelete;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.MainActivityLayout);
            tvStatus = FindViewById<TextView>(Resource.Id.tvStatus);
            fileList = FindViewById<ListView>(Resource.Id.lvFiles);
            btDelete = FindViewById<Button>(Resource.Id.btDelete);
            copyLogo();
            setFonts();
            setEvents();
        }

        protected override void OnResume()
        {
            base.OnResume();
            var prefs = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            FindViewById<TextView>(Resource.Id.tvDeviceName).Text = prefs.GetString("device_name", Resources.GetString(Resource.String.no_device));
            setUpFileList();
        }

        private static string folder(string name)
        {
            // Builds the path from the first external files directory plus the app's subfolder,
            // for example folder("pdf") ends in /Ralrorex/288Download/pdf. CreateDirectory does
            // nothing when the folder already exists, so callers can write straight into the
            // returned path.
            string path = ContextCompat.GetExternalFilesDirs(Application.Context, null)[0].Path + "/Ralrorex/288Download/" + name;
            Directory.CreateDirectory(path);
            return path;
        }

        /*the header logo that PDFPageEventHandler puts on every report page*/
        private void copyLogo()
        {
            string logo = folder("image") + "/pdfImageNew.png";
            // The logo is copied only once; an existing file at that path is left as it is.
            if (!File.Exists(logo))
            {
                using (Stream input = Assets.Open("pdfImageNew.png"))
                using (FileStream output = File.Create(logo))
                {
                    input.CopyTo(output);
                }
            }
        }

        private void setFonts()
        {
            /*create fonts*/
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");
            Typeface regularFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Regular.ttf");

            FindViewById<TextView>(Resource.Id.tvDeviceName).SetTypeface(boldFont, TypefaceStyle.Normal);
            tvStatus.SetTypeface(regularFont, TypefaceStyle.Normal);
            FindViewById<Button>(Resource.Id.btDownload).SetTypeface(boldFont, TypefaceStyle.Normal);
        }

        private void setEvents()
        {
            FindViewById<Button>(Resource.Id.btDownload).Click += delegate
            {
                // With no saved device address, the button opens device selection instead of
                // connecting.
                string address = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext).GetString("device_address", null);
                if (address == null)
                {
                    StartActivity(new Intent(this, typeof(BluetoothActivity)));
                }
                else
                {
                    receivedData.Clear();
                    receivedLines = 0;
                    connection = new BluetoothConnection(this);
                    connection.connectToDevice(address);
                }
            };
            FindViewById<Button>(Resource.Id.btSettings).Click += delegate
            {
                StartActivity(new Intent(this, typeof(SettingsActivity)));
            };
            /*a click prints the report, or ticks it while selecting*/
            fileList.ItemClick += (sender, e) =>
            {
                if (fileAdapter.Check)
                {
                    // Remove returns false when the position was not ticked, and the position is
                    // then added, so each click toggles one tick.
                    if (!fileAdapter.checkedPositions.Remove(e.Position))
                    {
                        fileAdapter.checkedPositions.Add(e.Position);
                    }
                    fileAdapter.NotifyDataSetChanged();
                }
                else
                {
                    printReport(fileAdapter.GetItem(e.Position));
                }
            };
            fileList.ItemLongClick += (sender, e) =>
            {
                // A long click only switches the whole list into selection mode; the long-pressed
                // row itself is not ticked.
                fileAdapter.Check = true;
                btDelete.Visibility = ViewStates.Visible;
                fileAdapter.NotifyDataSetChanged();
            };
            btDelete.Click += delegate
            {
                fileAdapter.removeSelectedFiles();
                fileAdapter.Check = false;
                btDelete.Visibility = ViewStates.Gone;
                fileAdapter.NotifyDataSetChanged();
            };
        }

        private void setUpFileList()
        {
            // Names are sorted descending as strings. For names built from yyyyMMdd_HHmmss
            // timestamps, like the CSVs written in displayData, this puts the newest first.
            List<string> files = Directory.GetFiles(folder("pdf"), "*.pdf").Select(Path.GetFileName).OrderByDescending(name => name).ToList();
            fileAdapter = new FileListAdapter(this, files);
            fileList.Adapter = fileAdapter;
            // A fresh adapter replaces any selection in progress, so the delete button is hidden
            // again.
            btDelete.Visibility = ViewStates.Gone;
        }

        private void printReport(string name)
        {
            PrintManager printManager = (PrintManager)GetSystemService(Context.PrintService);
            PDFDocumentAdapter adapter = new PDFDocumentAdapter();
            adapter.activity = this;
            adapter.printFile = new Java.IO.File(folder("pdf") + "/" + name);
            printManager.Print(name, adapter, null);
        }

        /*1 connected, 0 disconnected, -1 failed; called from the Bluetooth threads*/
        public void updateStatus(int status)
        {
            RunOnUiThread(() =>
            {
                // Any status other than 1 or 0 is shown as failed.
                int text = status == 1 ? Resource.String.status_connected : status == 0 ? Resource.String.status_disconnected : Resource.String.status_failed;
                tvStatus.Text = Resources.GetString(text);
            });
        }

        /*collects the lines of the download; at its end saves them and asks for the signature*/
        public void displayData(string data)
        {
            RunOnUiThread(() =>
            {
                receivedData.Append(data);
                receivedLines++;
                // The counter goes up once per displayData call, so it counts the chunks received
                // rather than checking for line breaks.
                FindViewById<TextView>(Resource.Id.tvData).Text = string.Format(Resources.GetString(Resource.String.status_receiving), receivedLines);
                if (LanguageHelper.CheckEndOfData(data))
                {
                    // Because of the timestamp, each download gets its own file name, and these
                    // names sort in time order.
                    csvFile = folder("csv") + "/" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv";
                    File.WriteAllText(csvFile, receivedData.ToString());
                    connection.disconnectFromDevice();
                    // Removes the signature image left by an earlier download, so only one drawn
                    // for this download can be there when the report is made.
                    File.Delete(folder("image") + "/signature.png");
                    StartActivityForResult(new Intent(this, typeof(SignatureActivity)), SIGNATURE_REQUEST);
                }
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The result code is not checked, so a cancelled signature screen still leads to a
            // report. The null check skips results that arrive when no download is pending.
            if (requestCode == SIGNATURE_REQUEST && csvFile != null)
            {
                makeReport();
            }
        }

        /*the report is made in the language of the download, then the user's language is set back*/
        private void makeReport()
        {
            string userLocale = LanguageHelper.GetPrefLocale();
            LanguageHelper.LANGUAGE language = LanguageHelper.DetectIncomingLanguage(File.ReadAllText(csvFile));
            bool made = false;
            try
            {
                // ParserCSVFull reads its texts through a static context. An UNKNOWN language
                // keeps this activity's context, and any other language gets a context switched to
                // that language's locale from LOCALE_MAP.
                ParserCSVFull.context = language == LanguageHelper.LANGUAGE.UNKNOWN ? this : LanguageHelper.GetUpdatedResources(this, LanguageHelper.LOCALE_MAP[language].Name);
                made = new ParserCSVFull().Parse(csvFile, new ParserOutputPDF(new PageOptions(595, 842), csvFile, this));
            }
            finally
            {
                // This runs in finally, so the user's language is set back even when parsing
                // throws.
                LanguageHelper.GetUpdatedResources(this, userLocale);
            }
            if (!made)
            {
                // Replace swaps every "csv" in the path, both the folder and the extension, so
                // .../csv/name.csv becomes .../pdf/name.pdf.
                File.Delete(csvFile.Replace("csv", "pdf"));
            }
            Toast.MakeText(this, made ? Resource.String.report_made : Resource.String.no_report, ToastLength.Long).Show();
            // Cleared so that a later activity result cannot build a report from the same download
            // again.
            csvFile = null;
        }
    }
}
