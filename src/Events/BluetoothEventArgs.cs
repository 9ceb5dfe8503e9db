/*
 * Event data carrying the integer connection status raised by ConnectionThread.
 */
using System;
using _288Download.Bluetooth;

namespace _288Download.Events
{
	public class BluetoothEventArgs : EventArgs 
	{
		public int BTStatus;

		public BluetoothEventArgs (int status)
		{
			BTStatus = status;
		}
	}
}
