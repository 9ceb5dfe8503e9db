/*
 * Reads bytes from a connected Bluetooth socket one at a time on a background thread and collects
 * them until a newline. It then raises dataReceived with each line decoded as ISO-8859-1 text. The
 * loop stops when running is cleared, the stream ends, or a read throws, and the stream is closed
 * on exit.
 */
using Android.Bluetooth;
using Android.OS;
using _288Download.Events;
using System;

namespace _288Download.Bluetooth
{
    class DownloadThread : Java.Lang.Thread
    {
        private BluetoothSocket mSocket;
        public event EventHandler<ReceivedDataEvent> dataReceived;
        public bool running = true;

        public DownloadThread(BluetoothSocket socket)
        {
            mSocket = socket;
        }

        public override void Run()
        {
            byte[] buffer = new byte[1024];
            System.IO.Stream inputStream = mSocket.InputStream;
            inputStream.Flush();
            int byteCount = 0;

            try
            {
                while (running)
                {
                    try
                    {
                        if (byteCount >= buffer.Length)
                        {
                            // The buffer doubles in size before it fills, so a line longer than
                            // 1024 bytes grows it to 2048, then 4096, and so on.
                            Array.Resize(ref buffer, buffer.Length * 2);
                        }
                        int read = inputStream.ReadByte();
                        if (read == -1)
                        {
                            /* the device closed the connection */
                            break;
                        }
                        buffer[byteCount] = (byte)read;
                        if (buffer[byteCount] == 10)
                        {
                            // The whole buffer is decoded and trailing zero bytes are trimmed. For
                            // a line AB followed by a newline, the event text is the three
                            // characters A, B and the newline.
                            var receivedText = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(buffer, 0, buffer.Length).TrimEnd('\0');
                            // The counter and buffer are reset so that the next line starts at
                            // index 0 in a fresh, zeroed buffer.
                            byteCount = 0;
                            inputStream.Flush();
                            buffer = new byte[1024];
                            //Essentially I am calling an event for every line it reads. I pretty much pass the line of text to my event.
                            dataReceived?.Invoke(this, new ReceivedDataEvent(receivedText));
                        }
                        else
                        {
                            byteCount++;
                        }
                    }
                    catch (Java.IO.IOException e)
                    {
                        System.Console.Write(e.Message);
                        inputStream.Flush();
                        buffer = new byte[2048];
                        /* a socket that fails to read is closed */
                        running = false;
                    }

                }
            }
            catch (Exception e)
            {

                System.Console.Write(e.Message);
            }
            finally
            {
                inputStream.Close();
            }
        }
    }
}
