/*
 * Settings menu screen that applies bold and regular fonts to its heading and labels and turns
 * three layout rows into buttons. The rows open the Bluetooth device, address and language
 * screens. Each screen is started on top of this activity, so finishing it returns here.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace _288Download
{
    /// <summary>
    /// Declaring Locale here makes the activity handle a locale change itself instead of being
    /// recreated.
    /// </summary>
    [Activity(Label = "SettingsActivity",Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class SettingsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before setFonts and setEvents look up its views.
            SetContentView(Resource.Layout.SettingsActivityLayout);
            setFonts();
            setEvents();
        }

        private void setFonts()
        {
            /*create fonts*/
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");
            Typeface regularFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Regular.ttf");

            var tv1 = (TextView)FindViewById(Resource.Id.tvSettings);
            tv1.SetTypeface(boldFont, TypefaceStyle.Normal);

            var text = FindViewById<TextView>(Resource.Id.textView1);
            text.SetTypeface(regularFont, TypefaceStyle.Normal);

            var text2 = FindViewById<TextView>(Resource.Id.textView5);
            text2.SetTypeface(regularFont, TypefaceStyle.Normal);

            var text3 = FindViewById<TextView>(Resource.Id.textView3);
            text3.SetTypeface(regularFont, TypefaceStyle.Normal);

        }

        private void setEvents()
        {
            // The rows are LinearLayouts, not buttons, so each is cast and given a Click handler
            // directly.
            var btnBluetoothSettings = (LinearLayout)FindViewById(Resource.Id.llSetBT);
            btnBluetoothSettings.Click += delegate
            {
                // No "firstRun" extra is added, so BluetoothActivity just finishes after a device
                // is chosen and the user lands back here.
                var btSettingsIntent = new Android.Content.Intent(this.ApplicationContext, typeof(BluetoothActivity));
                StartActivity(btSettingsIntent);
            };
            var btnSetAddress = (LinearLayout)FindViewById(Resource.Id.llSetAdd);
            btnSetAddress.Click += delegate
            {
                var addressIntent = new Android.Content.Intent(this.ApplicationContext, typeof(AddressActivity));
                StartActivity(addressIntent);
            };
            var btnSetLanguage = (LinearLayout)FindViewById(Resource.Id.languageSetActivity);
            btnSetLanguage.Click += delegate
            {
                var languageIntent = new Android.Content.Intent(this.ApplicationContext, typeof(LanguageChooserActivity));
                StartActivity(languageIntent);
            };
        }
    }
}
