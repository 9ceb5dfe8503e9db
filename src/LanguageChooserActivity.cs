/*
 * Lists the app's languages and reopens the main screen in the one the user taps. The adapter gets
 * one display entry per code, in LANGUAGES_LIST order. This means a row's position is also the
 * index of its code in that list, and the click relies on that to find the locale through
 * LOCALE_MAP.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using _288Download.Adapters;
using _288Download.Helpers;

namespace _288Download
{
    [Activity(Label = "LanguageChooserActivity", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class LanguageChooserActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LanguageActivityLayout);
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");
            FindViewById<TextView>(Resource.Id.tvLanguage).SetTypeface(boldFont, TypefaceStyle.Normal);

            ListView languageList = FindViewById<ListView>(Resource.Id.lvLanguages);
            languageList.Adapter = new LanguageAdapter(this, LanguageHelper.LANGUAGES_LIST.Select(l => LanguageHelper.LANGUAGES_MAP[l]).ToList());
            /*a click sets the language and opens a new main screen that shows in it*/
            languageList.ItemClick += (sender, e) =>
            {
                LanguageHelper.GetUpdatedResources(this, LanguageHelper.LOCALE_MAP[LanguageHelper.LANGUAGES_LIST[e.Position]].Name);
                var mainIntent = new Intent(this, typeof(MainActivity));
                // NewTask with ClearTask ends every activity of the task, this chooser included,
                // and starts MainActivity as its only screen. Each screen built from then on
                // attaches its context through BaseActivity afresh.
                mainIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(mainIntent);
            };
        }
    }
}
