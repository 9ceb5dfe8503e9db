using Android.Content;
using Android.Support.V7.App;
using _288Download.Helpers;

namespace _288Download
{
    /*every screen but the splash shows in the language the user chose*/
    public class BaseActivity : AppCompatActivity
    {
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(LanguageHelper.GetUpdatedResources(@base, LanguageHelper.GetPrefLocale()));
        }
    }
}
