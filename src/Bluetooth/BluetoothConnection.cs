/*
 * Manages one outgoing Bluetooth link for MainActivity. connectToDevice finds a bonded device by
 * address and starts a ConnectionThread. That thread reports its status through
 * connectionEventHandler and, on success, hands the socket to onConnect, which starts a
 * DownloadThread whose lines reach MainActivity through dataEventHandler. disconnectFromDevice
 * cancels the connection thread and stops the read loop. The activity passed in must be a
 * MainActivity, since both handlers cast to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.Util;
using _288Download.Events;

namespace _288Download.Bluetooth
{
    public class BluetoothConnection
    {
        //Declarations
        public BluetoothAdapter adapter = null;
        private Context mContext;
        private ConnectionThread connection = null;
        private BluetoothSocket socket;
        private Activity mActivity;
        private DownloadThread thread;
        /// <summary>
        /// Service UUID that ConnectionThread passes to CreateRfcommSocketToServiceRecord when it
        /// opens the socket.
        /// </summary>
        public UUID uuid = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        public BluetoothConnection(Activity c)
        {
            mContext = c;
            mActivity = c;

            // On Lollipop and older the adapter is read from the static default; on newer versions
            // it comes from the Bluetooth system service.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.Lollipop)
            {
                adapter = BluetoothAdapter.DefaultAdapter;
            }
            else
            {
                var manager = (BluetoothManager)mContext.GetSystemService(Context.BluetoothService);
                adapter = manager.Adapter;
            }
        }

        /// <summary>
        /// Called on ConnectionThread's thread after a successful connect. As a result,
        /// dataEventHandler runs on the DownloadThread rather than on the UI thread.
        /// </summary>
        public void onConnect(BluetoothSocket socket)
        {

            this.socket = socket;

            thread = new DownloadThread(socket);
            thread.dataReceived += new EventHandler<ReceivedDataEvent>(dataEventHandler);
            thread.Start();
        }

        public void connectToDevice(string address)
        {

            // When Bluetooth is off, no search happens and the user is shown a dialog that can
            // open the Bluetooth settings.
            if (adapter.IsEnabled)
            {
                IList<BluetoothDevice> devices = adapter.BondedDevices.ToList();
                foreach (BluetoothDevice device in devices)
                {
                    try
                    {
                        // Matching is an exact, case-sensitive string comparison on the address.
                        // Each bonded device with that address starts its own thread, and the
                        // connection field keeps only the last one.
                        if (device.Address.Equals(address))
                        {
                            connection = new ConnectionThread(device, this);
                            connection.connectionComplete += new EventHandler<BluetoothEventArgs>(connectionEventHandler);
                            try
                            {
                                connection.Start();
                            }
                            catch (Exception e)
                            {
                                System.Console.Write(e.Message);
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        System.Console.Write(e.Message);
                    }
                }
            }
            else
            {
                showErrorDialog();
            }
        }

        private void showErrorDialog()
        { //Displays bluetooth error
            AlertDialog.Builder builder = new AlertDialog.Builder(mContext);
            builder.SetMessage(Resource.String.bluetooth_error_message);
            builder.SetTitle(Resource.String.bluetooth_error_title);
            builder.SetPositiveButton(Resource.String.ok, (dialog, id) =>
            {
                Intent intentOpenBluetoothSettings = new Intent();
                intentOpenBluetoothSettings.SetAction(Android.Provider.Settings.ActionBluetoothSettings);
                mContext.StartActivity(intentOpenBluetoothSettings);
            });
            builder.SetNegativeButton(Resource.String.cancel, (dialog, id) =>
            {

            });

            AlertDialog alertDialog = builder.Create();
            alertDialog.Show();
        }

        public void connectionEventHandler(object sender, BluetoothEventArgs args)
        {
            ((MainActivity)mActivity).updateStatus(args.BTStatus);
        }

        public void dataEventHandler(object sender, ReceivedDataEvent args)
        {
            ((MainActivity)mActivity).displayData(args.message);
        }

        public void disconnectFromDevice()
        {
            if (connection != null)
            {
                connection.Cancel();
                // Only the reference is dropped here; the socket itself is closed by
                // ConnectionThread.Cancel.
                socket = null;

                // Clearing running ends the read loop once its current ReadByte call returns.
                if (thread != null)
                    thread.running = false;
            }
        }
    }
}
