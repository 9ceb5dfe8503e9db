/*
 * Launcher screen that waits three seconds on a background task, then picks the next screen on the
 * UI thread. When the "FirstTime" preference reads false it opens MainActivity. Otherwise it
 * deletes any stored pdfImageNew.png, the header image used for PDF pages, and opens HelpActivity.
 * NoHistory drops this activity from the back stack once the user leaves it.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System.Threading.Tasks;
using Android.Util;
using Android.Content;
using Android.Preferences;

namespace _288Download
{
    [Activity(Label = "Ralrorex 288+ Downloader", MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true,ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Created cold so the continuation can be attached before Start runs it.
            Task startupWork = new Task(() =>
            {
                // Blocks a thread-pool thread for 3000 ms, not the UI thread.
                Task.Delay(3000).Wait();
            });
            // The scheduler from the current synchronization context runs this continuation on the
            // UI thread, which StartActivity and Toast require.
            startupWork.ContinueWith(t =>
            {
                Log.Debug("288Download", "Start");

                var prefs = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
                // A missing key reads as true, so a fresh install takes the first-run branch.
                bool firstRun = prefs.GetBoolean("FirstTime", true);

                Log.Debug("288Download", "got prefs");

                if (!firstRun)
                {
                    StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
                }
                else
                {
                    /*delete old verision if exists -> handling user correction */
                    try
                    {
                        string path = Android.Support.V4.Content.ContextCompat.GetExternalFilesDirs(this.ApplicationContext, null)[0].Path + "/Ralrorex/288Download/image/pdfImageNew.png";
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }
                    catch (System.Exception e)
                    {
                        // A failed delete only shows the exception message; the flow still
                        // continues to HelpActivity.
                        Toast.MakeText(Application.Context, e.Message, ToastLength.Short).Show();
                    }
                    StartActivity(new Intent(Android.App.Application.Context, typeof(HelpActivity)));
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
            // Starting here means each resume starts a new three-second wait and another
            // navigation.
            startupWork.Start();
        }
    }
}
