using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.IO;
using Android.Support.V4.Content;
using System;
using System.Collections.Generic;
using System.Linq;

namespace _288Download.Adapters
{
    /// <summary>
    /// Lists file names from the app's pdf folder. When Check is set, each row shows a checkbox
    /// whose state comes from checkedPositions.
    /// </summary>
    class FileListAdapter : ArrayAdapter<string>
    {
        private Context mContext;
        private List<string> mFiles;
        /// <summary>
        /// Holds row positions, not names. They only stay valid until the list changes.
        /// </summary>
        public List<int> checkedPositions = new List<int>();
        public bool Check;

        public FileListAdapter(Context context, List<string> files) : base(context, 0, files)
        {
            mContext = context;
            mFiles = files;       
        }

        /// <summary>
        /// Deletes all the files that have been checked
        /// </summary>
        public void removeSelectedFiles()
        {
            List<string> filesToRemove = new List<string>(); //This is for not altering the mFiles while we are iterating through it. It would create issues

            // Names are collected by position before any removal, because removing a row shifts
            // the positions of the rows after it.
            foreach (int i in checkedPositions) //Looping through each file that was selected
            {
                filesToRemove.Add(mFiles[i]); //adding them to the list to remove from mFiles
            }

            foreach (string i in filesToRemove) //Looping through each file that was selected
            {
                // The name is appended to the first external files directory, so entries in mFiles
                // must be bare file names.
                File file = new File(ContextCompat.GetExternalFilesDirs(Application.Context, null)[0].Path + "/Ralrorex/288Download/pdf/" + i); //Creating a file in pdf directory
                file.Delete(); //Deleting file
                Remove(i); //Removing it from the adapter
                mFiles.Remove(i); //Removing it from the datasourse
            }

            // Positions are cleared because they no longer match the shortened list.
            checkedPositions = new List<int>();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Typeface regularfont = Typeface.CreateFromAsset(mContext.Assets, "fonts/Montserrat-Regular.ttf");
            View viewIntem = convertView;
            if (viewIntem == null)
            {
                viewIntem = LayoutInflater.From(mContext).Inflate(Resource.Layout.list_file_names, parent, false);
            }

            String currentFile = mFiles.ElementAt(position);

            TextView name = viewIntem.FindViewById<TextView>(Resource.Id.tvFilename);
            name.SetTypeface(regularfont, TypefaceStyle.Normal);
            name.Text = currentFile;

            CheckBox checkBox = viewIntem.FindViewById<CheckBox>(Resource.Id.checkbox);

            // With Check off, the checkbox is hidden and its checked state is left unchanged.
            if (Check)
            {
                checkBox.Visibility = ViewStates.Visible;
                // The checked state is set both ways because a recycled row may still show the
                // state of another position.
                if (checkedPositions.Contains(position))
                {
                    checkBox.Checked = true;
                }
                else
                {
                    checkBox.Checked = false;
                }
            }
            else
            {
                checkBox.Visibility = ViewStates.Gone;
            }

            return viewIntem;
        }
    }
}
