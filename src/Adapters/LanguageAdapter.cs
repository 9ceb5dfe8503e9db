/*
 * Shows a list of language names as list view rows, each drawn in a regular font loaded from the
 * app's assets. The list given to the constructor is both the base adapter's items and the source
 * that GetView reads by position.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace _288Download.Adapters
{
    class LanguageAdapter : ArrayAdapter<string>
    {
        private Context mContext;
        private List<string> mLangs;

        public LanguageAdapter(Context context, List<string> langs) : base(context, 0, langs)
        {
            mContext = context;
            mLangs = langs;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Typeface regularfont = Typeface.CreateFromAsset(mContext.Assets, "fonts/Montserrat-Regular.ttf");
            // A recycled row is reused as it is, and a new row is inflated only when none is
            // passed in.
            View viewIntem = convertView;
            if (viewIntem == null)
            {
                viewIntem = LayoutInflater.From(mContext).Inflate(Resource.Layout.list_language_names, parent, false);
            }

            string currentLangName = mLangs.ElementAt(position);

            TextView name = viewIntem.FindViewById<TextView>(Resource.Id.tvLanguageName);
            name.SetTypeface(regularfont, TypefaceStyle.Normal);
            name.Text = currentLangName;

            return viewIntem;
        }
    }
}
