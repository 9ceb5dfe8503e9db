/*
 * Opens an RFCOMM socket to one Bluetooth device on a background thread. It reports the outcome
 * through connectionComplete and then passes the socket to BluetoothConnection.onConnect. If the
 * first connect attempt throws, it retries once using a reflected createRfcommSocket call on
 * channel 1.
 */
using Android.Bluetooth;
using Android.OS;
using _288Download.Events;
using System;
using Java.Lang;

namespace _288Download.Bluetooth
{
    class ConnectionThread : Java.Lang.Thread
    {
        private BluetoothSocket socket;
        private BluetoothConnection connection;
        private BluetoothDevice device;
        /// <summary>
        /// Last reported state: 1 after a connect succeeds, -1 when both attempts fail, and 0 after
        /// Cancel. Each change is sent out as BluetoothEventArgs.
        /// </summary>
        public int status;

        public event EventHandler<BluetoothEventArgs> connectionComplete;

        public ConnectionThread(BluetoothDevice device, BluetoothConnection connection)
        {
            this.device = device;
            this.connection = connection;
        }

        public override void Run()
        {
            if (socket != null && socket.IsConnected)
            {
                socket.Close();
            }
            socket = device.CreateRfcommSocketToServiceRecord(connection.uuid);

            if (connection != null && socket != null)
            {
                try
                {
                    socket.Connect();
                    status = 1;
                    // Listeners are told about the connection before onConnect starts the download
                    // thread.
                    connectionComplete?.Invoke(this, new BluetoothEventArgs(status)); //Sending event to adapter
                    connection.onConnect(socket);
                }
                catch (Java.Lang.Exception e)
                {
                    System.Console.WriteLine(e.Message + ": Retrying connection");

                    try
                    { // This is a fallback for older devices
                        // Reflection calls the device's createRfcommSocket method with channel 1,
                        // boxed as an Integer, instead of looking up the service by UUID.
                        socket = (BluetoothSocket)device.Class.GetMethod("createRfcommSocket", new Class[] { Class.FromType(typeof(Java.Lang.Integer)) }).Invoke(device, 1);
                        socket.Connect();
                        status = 1;
                        connectionComplete?.Invoke(this, new BluetoothEventArgs(status)); //Sending event to adapter
                        connection.onConnect(socket);
                    }
                    catch (Java.Lang.Exception e2)
                    {
                        System.Console.WriteLine(e2.Message);
                        status = -1;
                        connectionComplete?.Invoke(this, new BluetoothEventArgs(status)); //Sending failure event
                    }
                }

            }
        }

        /// <summary>
        /// Cancels the connection to the selected device (bluetooth socket)
        /// </summary>
        public void Cancel()
        {
            try
            {
                // The status 0 event is raised before the socket is closed, and any exception is
                // only logged.
                status = 0;
                connectionComplete?.Invoke(this, new BluetoothEventArgs(status)); //Sending event to adapter
                socket.Close();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
    }
}
