/*
 * Edits five address details kept in the app's default shared preferences. On creation it sets the
 * layout, gives the title and the five fields their Montserrat fonts, and fills each field from
 * its preference. The save button writes every field back, applies the edit, shows a toast and
 * closes the screen. Loading and saving walk keys and fields with one index, so entry i of one
 * pairs with entry i of the other.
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
    /// <summary>
    /// ConfigChanges.Locale tells Android not to recreate this screen when the locale changes, so
    /// it keeps running with the views it already has.
    /// </summary>
    [Activity(Label = "AddressActivity", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class AddressActivity : BaseActivity
    {
        /*preference names that ParserOutputPDF reads, with the field that edits each*/
        private static readonly string[] keys = { "companyName", "addressOne", "addressTwo", "postcode", "phoneNumber" };
        /// <summary>
        /// Same length and order as keys, since both loops index the two arrays with the same i.
        /// </summary>
        private static readonly int[] fields = { Resource.Id.etCompanyName, Resource.Id.etAddressOne, Resource.Id.etAddressTwo, Resource.Id.etPostcode, Resource.Id.etPhoneNumber };

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Comes before setFonts and setEvents because both find views in this layout.
            SetContentView(Resource.Layout.AddressActivityLayout);
            setFonts();
            setEvents();
        }

        private void setFonts()
        {
            /*create fonts*/
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");
            Typeface regularFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Regular.ttf");

            FindViewById<TextView>(Resource.Id.tvAddress).SetTypeface(boldFont, TypefaceStyle.Normal);
            foreach (int field in fields)
            {
                FindViewById<EditText>(field).SetTypeface(regularFont, TypefaceStyle.Normal);
            }
        }

        private void setEvents()
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            for (int i = 0; i < keys.Length; i++)
            {
                // A key that was never saved gives an empty field, not null.
                FindViewById<EditText>(fields[i]).Text = prefs.GetString(keys[i], "");
            }
            FindViewById<Button>(Resource.Id.btSaveAddress).Click += delegate
            {
                var editor = prefs.Edit();
                for (int i = 0; i < keys.Length; i++)
                {
                    editor.PutString(keys[i], FindViewById<EditText>(fields[i]).Text);
                }
                editor.Apply();
                Toast.MakeText(this, Resource.String.address_saved, ToastLength.Short).Show();
                Finish();
            };
        }
    }
}
