/*
 * Declares an abstract parser base whose subclasses implement Parse for a file name and an output
 * target, and PageOptions, which holds page size, header settings and margins.
 */
using System.Collections.Generic;
using System.Drawing;
using _288Download.Models;
using HtmlAgilityPack;
using Android.App;
using Android.Widget;
using Android.Graphics;


namespace _288Download.Parsers
{
    public abstract class IParser
    {
        protected List<Models.Asset> assetTests;
        public abstract bool Parse(string filename, IParserOutput op);
    }

    public class PageOptions
    {
        public PageOptions(int width, int height)
        {
            // The page rectangle always starts at origin 0,0, so width and height give its full
            // extent; each margin starts at 10.
            pageRect = new System.Drawing.Rectangle(0, 0, width, height);
        }
        public System.Drawing.Rectangle pageRect { get; set; }
        public string headerImagePath;
        public string headerDiv;
        public int marginL = 10, marginR = 10, marginT = 10, marginB = 10;

    }
}
