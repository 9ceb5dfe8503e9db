/* Stand-in for Android.Print and the phone's print service: a job is laid out and written by the
   app's PrintDocumentAdapter into PHONE_DIR/printer/<job name>, and the printer says what it got (a job
   that the app neither finishes nor fails waits, as on a phone). */
using System.IO;
using Android.OS;
using PhoneHost;

namespace Android.Print
{
    public enum PrintContentType
    {
        Document = 0
    }

    public class PrintAttributes : Java.Lang.Object
    {
    }

    public class PageRange : Java.Lang.Object
    {
        public static readonly PageRange AllPages = new PageRange();
    }

    public class PrintDocumentInfo : Java.Lang.Object
    {
        public const int PageCountUnknown = -1;

        public class Builder
        {
            public Builder(string name)
            {
            }

            /// <summary>
            /// The arguments are ignored and Build returns an empty info, whereas Android's builder
            /// keeps them.
            /// </summary>
            public Builder SetContentType(PrintContentType type)
            {
                return this;
            }

            public Builder SetPageCount(int pageCount)
            {
                return this;
            }

            public PrintDocumentInfo Build()
            {
                return new PrintDocumentInfo();
            }
        }
    }

    public abstract class PrintDocumentAdapter : Java.Lang.Object
    {
        public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);

        public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

        public class LayoutResultCallback : Java.Lang.Object
        {
            internal bool finished;

            public void OnLayoutFinished(PrintDocumentInfo info, bool changed)
            {
                finished = true;
            }

            public void OnLayoutCancelled()
            {
            }
        }

        public class WriteResultCallback : Java.Lang.Object
        {
            internal bool finished;
            internal string failed;

            public void OnWriteFinished(PageRange[] pages)
            {
                finished = true;
            }

            public void OnWriteFailed(string error)
            {
                failed = error;
            }

            public void OnWriteCancelled()
            {
            }
        }
    }

    public class PrintManager : Java.Lang.Object
    {
        public void Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            var layout = new PrintDocumentAdapter.LayoutResultCallback();
            // Android calls OnStart and runs layout and write asynchronously after the user's
            // print dialog. This stub skips both and calls OnLayout, then OnWrite, on the calling
            // thread.
            documentAdapter.OnLayout(null, attributes ?? new PrintAttributes(), new CancellationSignal(), layout, new Bundle());
            if (!layout.finished)
            {
                Phone.Current.Out.WriteLine("print job " + printJobName + ": layout failed");
                return;
            }
            string file = Phone.Current.path("printer/" + printJobName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var write = new PrintDocumentAdapter.WriteResultCallback();
            using (var destination = new ParcelFileDescriptor(File.Create(file)))
            {
                documentAdapter.OnWrite(new[] { PageRange.AllPages }, destination, new CancellationSignal(), write);
            }
            Phone.Current.Out.WriteLine("print job " + printJobName + ": " + (write.finished ? "the printer got " + new FileInfo(file).Length + " bytes" : write.failed != null ? "failed: " + write.failed : "waits for the app"));
        }
    }
}

namespace Android.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled
        {
            // Always false, and the stub offers no Cancel; Android's signal turns true once
            // cancelled.
            get { return false; }
        }
    }

    public class ParcelFileDescriptor : Java.Lang.Object, System.IDisposable
    {
        internal ParcelFileDescriptor(Stream stream)
        {
            FileDescriptor = new Java.IO.FileDescriptor { stream = stream };
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        void System.IDisposable.Dispose()
        {
            FileDescriptor.stream.Dispose();
        }
    }
}
