/* Stand-in for Android.Bluetooth and the Ralrorex 288+ device: the adapter is on when
   PHONE_DIR/bluetooth.txt exists; each of its lines "name,address,file" is a paired device, and file
   (relative to PHONE_DIR) holds what that 288+ sends once connected. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PhoneHost;

namespace Android.Bluetooth
{
    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter
        {
            get { return BluetoothAdapter.DefaultAdapter; }
        }
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

        public static BluetoothAdapter DefaultAdapter
        {
            // This gives a new adapter on every call and is never null, whereas Android returns
            // one shared adapter, or null on a device without Bluetooth.
            get { return new BluetoothAdapter(); }
        }

        private static string pairings
        {
            get { return Phone.Current.path("bluetooth.txt"); }
        }

        public bool IsEnabled
        {
            get { return File.Exists(pairings); }
        }

        /* none while Bluetooth is off */
        public ICollection<BluetoothDevice> BondedDevices
        {
            get
            {
                if (!IsEnabled)
                {
                    return new List<BluetoothDevice>();
                }
                return File.ReadAllLines(pairings).Where(line => line.Trim().Length > 0).Select(line => line.Split(',')).Select(fields => new BluetoothDevice(fields[0].Trim(), fields[1].Trim(), fields.Length > 2 ? fields[2].Trim() : "")).ToList();
            }
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        private string file;

        internal BluetoothDevice(string name, string address, string file)
        {
            Name = name;
            Address = address;
            this.file = file;
        }

        public string Name { get; }

        public string Address { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            // The uuid is ignored here and the socket reads the device's file whatever service is
            // asked for, while Android looks the service up by this UUID.
            return new BluetoothSocket(Phone.Current.path(file));
        }

        /* the hidden method that apps reach through reflection */
        private BluetoothSocket createRfcommSocket(int channel)
        {
            return new BluetoothSocket(Phone.Current.path(file));
        }
    }

    /* an RFCOMM link to the 288+: its file's bytes, then silence until the socket is closed */
    public class BluetoothSocket : Java.Lang.Object
    {
        private string file;
        private DeviceStream stream;

        internal BluetoothSocket(string file)
        {
            this.file = file;
        }

        public bool IsConnected
        {
            get { return stream != null && !stream.closed.IsSet; }
        }

        public Stream InputStream
        {
            get { return stream; }
        }

        /* a device that is off or out of range does not answer */
        public void Connect()
        {
            // This fails at once when the file is absent, whereas a real connect to an absent
            // device blocks until it times out.
            if (!File.Exists(file))
            {
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            }
            stream = new DeviceStream(File.ReadAllBytes(file));
        }

        public void Close()
        {
            stream?.Close();
        }

        private class DeviceStream : Stream
        {
            internal ManualResetEventSlim closed = new ManualResetEventSlim();
            private byte[] data;
            private int position;

            public DeviceStream(byte[] data)
            {
                this.data = data;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (!closed.IsSet && position < data.Length)
                {
                    int read = Math.Min(count, data.Length - position);
                    Array.Copy(data, position, buffer, offset, read);
                    position += read;
                    return read;
                }
                closed.Wait();
                throw new Java.IO.IOException("bt socket closed, read return: -1");
            }

            protected override void Dispose(bool disposing)
            {
                closed.Set();
                base.Dispose(disposing);
            }

            public override void Flush()
            {
            }

            public override bool CanRead
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return false; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override long Length
            {
                get { throw new NotSupportedException(); }
            }

            public override long Position
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }
        }
    }

    public enum GattStatus
    {
        Success = 0
    }

    public enum ProfileState
    {
        /// <summary>
        /// This enum has no Connecting (1) or Disconnecting (3) state, which Android's ProfileState
        /// has.
        /// </summary>
        Disconnected = 0,
        Connected = 2
    }

    public class BluetoothGatt : Java.Lang.Object
    {
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }
    }
}
