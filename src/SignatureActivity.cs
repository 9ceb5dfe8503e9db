/*
 * Shows a landscape signature pad and saves the drawing as signature.png in the app's external
 * image folder. The file path is returned to the caller as the result data. Pressing save on a
 * blank pad asks whether to continue; continuing finishes without setting a result. Otherwise the
 * signature is saved at once below Android 6.0 or when both storage permissions are already
 * granted. If not, the permissions are requested with code 1, and OnRequestPermissionsResult saves
 * when the first one is granted.
 */
using System.IO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Xamarin.Controls;
using Android.Support.V4.Content;
using System.Threading.Tasks;
using Android.Net;
using Path = System.IO.Path;

namespace _288Download
{
    [Activity(Label = "SignatureActivity", Theme = "@style/AppTheme.NoActionBar",ScreenOrientation = ScreenOrientation.Landscape, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class SignatureActivity : BaseActivity
    {
        private SignaturePadView signatureView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SignatureActivityLayout);
            signatureView = FindViewById<SignaturePadView>(Resource.Id.signatureView);
            Button btnSave = FindViewById<Button>(Resource.Id.SaveButton);
            btnSave.Click += async delegate
            {
                // When the pad is blank but the activity is already finishing, control falls
                // through to the save branch instead of showing the dialog.
                if (signatureView.IsBlank && !IsFinishing)
                {
                    /*confirmation dialog to allow user continuing with a blank signature file*/
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    AlertDialog alertInfo = alert.Create();
                    alertInfo.SetTitle(Resources.GetString(Resource.String.tvInfo));
                    alertInfo.SetMessage(Resources.GetString(Resource.String.blank_sig));
                    // The abort handler is empty, so pressing it only closes the dialog and leaves
                    // the pad for another attempt.
                    alertInfo.SetButton(Resources.GetString(Resource.String.abort), (s, ev) =>
                    {

                    });
                    alertInfo.SetButton2(Resources.GetString(Resource.String.button_continue), (s, ev) =>
                    {
                        // No SetResult is called first, so the caller receives a cancelled result
                        // with no data.
                        Finish();
                    });
                    alertInfo.Show();
                }
                else
                {
                    /*check permissions*/
                    if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                    {
                        await saveSignature();
                    }
                    else if (Android.App.Application.Context.CheckSelfPermission(Manifest.Permission.ReadExternalStorage) == Permission.Granted && Android.App.Application.Context.CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                    {
                        await saveSignature();
                    }
                    else
                    {
                        // Request code 1 is the value OnRequestPermissionsResult checks before
                        // saving.
                        RequestPermissions(new[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage }, 1);
                    }
                }
            };
        }

        private async Task saveSignature()
        {
            /*save signature and return to MainActivity class*/
            string path = ContextCompat.GetExternalFilesDirs(this.ApplicationContext, null)[0].Path + "/Ralrorex/288Download/image";
            var file = Path.Combine(path, "signature.png");
            // CreateDirectory builds every missing folder in the path and does nothing if the
            // folder already exists.
            System.IO.Directory.CreateDirectory(ContextCompat.GetExternalFilesDirs(this.ApplicationContext, null)[0].Path + "/Ralrorex/288Download/image");
            // Renders the pad to a PNG stream with the given black and white colours and scale 1.
            using (Stream bitmap = await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, Color.Black, Color.White, 1, true, true))
            {
                // File.Create overwrites any earlier signature.png, so only the latest signature
                // is kept.
                using (var dest = System.IO.File.Create(file))
                {
                    await bitmap.CopyToAsync(dest);
                    Intent returnIntent = new Intent();
                    // The data URI is the bare file path parsed as-is, with no scheme added.
                    returnIntent.SetData(Uri.Parse(file));
                    SetResult(Result.Ok, returnIntent);
                    Finish();
                }
            }
        }
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Only the first result, read access, is checked; the save runs when it is granted
            // even if write access was denied.
            if (requestCode == 1 && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                await saveSignature();
            }
        }
    }
}
