/*
 * Declares PDFReport, an IReport implementation whose only member is an empty parameterless
 * constructor.
 */
using System.Drawing.Imaging;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Preferences;
using _288Download.Adapters;
using _288Download.Models;
using Android.Content.PM;
using Android.Net;
using Android.Graphics;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace _288Download.Reports
{
    class PDFReport : IReport
    {
        public PDFReport()
        {
        }
    }
}
