/*
 * Shows the help text in the Montserrat fonts and waits for Continue. The click sets the FirstTime
 * preference to false, starts the Bluetooth screen with a firstRun extra of true, and finishes
 * this screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Widget;

namespace _288Download
{
    [Activity(Label = "HelpActivity", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class HelpActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HelpActivityLayout);
            setFonts();
            setEvents();
        }

        private void setFonts()
        {
            /*create fonts*/
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");
            Typeface regularFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Regular.ttf");

            FindViewById<TextView>(Resource.Id.tvHelpTitle).SetTypeface(boldFont, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.tvHelp).SetTypeface(regularFont, TypefaceStyle.Normal);
        }

        private void setEvents()
        {
            /*the first run is over: choose the device, then go on to the main screen*/
            FindViewById<Button>(Resource.Id.btContinue).Click += delegate
            {
                // Apply updates the in-memory preferences at once, so the flag is already false
                // for any screen that reads it after this.
                var editor = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext).Edit();
                editor.PutBoolean("FirstTime", false);
                editor.Apply();
                var bluetoothIntent = new Intent(this, typeof(BluetoothActivity));
                bluetoothIntent.PutExtra("firstRun", true);
                StartActivity(bluetoothIntent);
                // Finishing takes help off the back stack, so back from the Bluetooth screen does
                // not return here.
                Finish();
            };
        }
    }
}
