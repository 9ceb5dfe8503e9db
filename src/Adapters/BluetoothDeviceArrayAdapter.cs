/*
 * Binds a list of Bluetooth devices to rows of a list view. Each row shows the device's name in a
 * bold font and its address in a regular font, both loaded from the app's assets.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace _288Download.Adapters
{
    public class BluetoothDeviceArrayAdapter : ArrayAdapter<BluetoothDevice>
    {
        private Context mContext;
        private List<BluetoothDevice> mDevices;

        /// <summary>
        /// Layout resource id 0 is passed to the base class because GetView inflates its own row
        /// layout. The same list is kept in mDevices so that rows can read from it by position.
        /// </summary>
        public BluetoothDeviceArrayAdapter(Context context, List<BluetoothDevice> devices) : base(context, 0, devices)
        {
            mContext = context;
            mDevices = devices;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Typeface regularfont = Typeface.CreateFromAsset(mContext.Assets, "fonts/Montserrat-Regular.ttf");
            Typeface boldfont = Typeface.CreateFromAsset(mContext.Assets, "fonts/Montserrat-Bold.ttf");
            View viewIntem = convertView;
            if (viewIntem == null)
            {
                viewIntem = LayoutInflater.From(mContext).Inflate(Resource.Layout.list_bluetooth_devices, parent, false);
            }

            // The device comes from the list passed to the constructor, so that list and the
            // adapter's items must stay in step.
            BluetoothDevice currentDevice = mDevices.ElementAt(position);

            TextView btName = viewIntem.FindViewById<TextView>(Resource.Id.tvName);
            btName.SetTypeface(boldfont, TypefaceStyle.Normal);
            btName.Text = currentDevice.Name;

            TextView btMac = viewIntem.FindViewById<TextView>(Resource.Id.tvMac);
            btMac.SetTypeface(regularfont, TypefaceStyle.Normal);
            btMac.Text = currentDevice.Address;

            return viewIntem;
        }
    }
}
