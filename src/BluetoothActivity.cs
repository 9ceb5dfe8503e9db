/*
 * Lets the user choose one of the phone's paired Bluetooth devices and stores its name and address
 * in the default shared preferences under "device_name" and "device_address". OnCreate wires the
 * list's item click and the settings button, and OnResume rebuilds the list from the adapter's
 * bonded devices each time, so devices paired in system settings appear on return. Choosing an
 * item saves it and finishes. If the launching intent carried "firstRun" set to true, MainActivity
 * is started first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Bluetooth;
using _288Download.Adapters;
using Android.Preferences;
using Android.Graphics;
using Android.Content.PM;

namespace _288Download
{
    [Activity(Label = "SettingsActivity", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale)]
    public class BluetoothActivity : BaseActivity
    {
        /// <summary>
        /// Assigned in setUpDeviceList during OnResume; the item click handler reads its adapter,
        /// which OnResume has set before any click can arrive.
        /// </summary>
        ListView deviceList;
        Button btSettings;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before any FindViewById, and btSettings must be found before
            // setFonts, which styles it.
            SetContentView(Resource.Layout.BluetothActivityLayout);
            btSettings = FindViewById<Button>(Resource.Id.btBluetoothSettings);
            setFonts();

            /*assign event handler
             * click on an item in devices list sets the chosen program as device to connect with */
            FindViewById<ListView>(Resource.Id.lvDevices).ItemClick += deviceList_ItemClick;
            btSettings.Click += delegate
            {
                openBluetoothSettings();
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Rebuilding here rather than in OnCreate refreshes the list after the user returns
            // from the Bluetooth settings screen or the enable prompt.
            setUpDeviceList();
        }

        private void setFonts()
        {
            /*create fonts*/
            Typeface regularFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Regular.ttf");
            Typeface boldFont = Typeface.CreateFromAsset(ApplicationContext.Assets, "fonts/Montserrat-Bold.ttf");

            var tv1 = (TextView)FindViewById(Resource.Id.textView1);
            tv1.SetTypeface(boldFont, TypefaceStyle.Normal);

            var tv3 = (TextView)FindViewById(Resource.Id.textView3);
            tv3.SetTypeface(regularFont, TypefaceStyle.Normal);

            btSettings.SetTypeface(regularFont, TypefaceStyle.Normal);
        }


        private void setUpDeviceList()
        {
            /*access List View that displays bluetooth devices and set adapter*/
            deviceList = FindViewById<ListView>(Resource.Id.lvDevices);

            // Gets an empty list when the phone has no Bluetooth adapter, so the view then shows
            // no rows.
            BluetoothDeviceArrayAdapter adapter = new BluetoothDeviceArrayAdapter(this, getPairedDevies());
            deviceList.Adapter = adapter;
        }

        private void backClick(object sender, EventArgs e)
        {
            Finish();
        }

        private void openBluetoothSettings()
        {
            Intent intentOpenBluetoothSettings = new Intent();
            // This action string opens the platform's Bluetooth settings screen; NewTask starts it
            // in its own task.
            intentOpenBluetoothSettings.SetAction("android.settings.BLUETOOTH_SETTINGS");
            intentOpenBluetoothSettings.AddFlags(ActivityFlags.NewTask);
            StartActivity(intentOpenBluetoothSettings);
        }

        /*take the selected devices info and save the name and adress in preferences for connecting purposes*/
        private void deviceList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // GetItem returns a Java object at the clicked position; the cast holds because the
            // list was built only from BluetoothDevice items.
            BluetoothDevice device = (BluetoothDevice)deviceList.Adapter.GetItem(e.Position);
            var editor = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext).Edit();
            editor.PutString("device_name", device.Name);
            editor.PutString("device_address", device.Address);
            // Apply writes the preferences in the background without blocking the click handler.
            editor.Apply();
            /*determine return path*/
            Boolean firstRun = Intent.GetBooleanExtra("firstRun", false);
            // The extra defaults to false, so callers that do not set it only get Finish and
            // return to the screen below.
            if (firstRun)
            {
                var mainIntent = new Intent(this, typeof(MainActivity));
                StartActivity(mainIntent);
            }
            Finish();
        }

        /*get a list of devices paired with the phone*/
        private List<BluetoothDevice> getPairedDevies()
        {
            // Null on hardware without Bluetooth, which the next check turns into a toast and an
            // empty list.
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            List<BluetoothDevice> devices = new List<BluetoothDevice>();
            /*check if device has a bluetooth adapter*/
            if (adapter == null)
            {
                Toast.MakeText(this, Resource.String.bluetooth_adapter_not_found, ToastLength.Short).Show();
            }
            else
            {
                /*if bluetooth is switched off ask user to turn it on*/
                if (!adapter.IsEnabled)
                {
                    Intent enableBtIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
                    // The bonded list is still read right after this prompt; once the prompt
                    // closes, OnResume runs again and rebuilds the list.
                    StartActivityForResult(enableBtIntent, 0);
                }
                // Copies the bonded set into a new list for the array adapter.
                devices = adapter.BondedDevices.ToList<BluetoothDevice>();
            }
            return devices;
        }
    }
}
