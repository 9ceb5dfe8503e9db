/*
 * Feeds an existing file to the Android print framework. OnLayout reports the file as a document
 * with an unknown page count, and OnWrite copies its bytes into the printer's file descriptor.
 * printFile must be set before printing starts, because both callbacks read it.
 */
using Android.App;
using Android.OS;
using Android.Print;
using System;
using System.IO;

namespace _288Download.Adapters
{
    class PDFDocumentAdapter : PrintDocumentAdapter
    {
        public Activity activity { set; get; }
        public Java.IO.File printFile { set; get; }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            PrintDocumentInfo.Builder builder = new PrintDocumentInfo.Builder(printFile.Name);
            builder.SetContentType(PrintContentType.Document);
            // The page count is never worked out, so the framework is told that it is unknown.
            builder.SetPageCount(PrintDocumentInfo.PageCountUnknown);

            // The second argument tells the framework that the layout changed whenever the new
            // print attributes differ from the old ones.
            callback.OnLayoutFinished(builder.Build(), !newAttributes.Equals(oldAttributes));
        }

        public override void OnWrite(PageRange[] pages, Android.OS.ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            Java.IO.InputStream input = null;
            Java.IO.OutputStream output = null;

            try
            {
                input = new Java.IO.FileInputStream(printFile);
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);

                byte[] buf = new byte[16384];
                int size;

                // Copies the file in chunks of up to 16384 bytes until Read returns a negative
                // count at end of file or printing is cancelled.
                while ((size = input.Read(buf)) >= 0 && !cancellationSignal.IsCanceled)
                {
                    output.Write(buf, 0, size);
                }

                if (cancellationSignal.IsCanceled)
                {
                    callback.OnWriteCancelled();
                }
                else
                {
                    // The whole file is written whatever page ranges were requested, so all pages
                    // are reported as written.
                    callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });
                }
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
                callback.OnWriteFailed(e.Message);
            }
            finally
            {
                try
                {
                    input.Close();
                    output.Close();
                }
                catch(Exception e)
                {
                    System.Console.Write(e.Message);
                }
            }
        }
    }
}
