/*
 * Receives GATT connection state callbacks and keeps the base handling. It only writes a console
 * message when the new state is Disconnected.
 */
using Android.Bluetooth;
using Android.Content;

namespace _288Download.Bluetooth
{
    class BluetoothListener : BluetoothGattCallback
    {
        private Context mContext;

        public BluetoothListener(Context context)
        {
            this.mContext = context;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);

            if (newState == ProfileState.Disconnected)
            {
                System.Console.Write("disconnected");
            }
        }
    }
}
