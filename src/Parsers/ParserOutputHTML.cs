/*
 * Builds an HTML report with HtmlAgilityPack. One shared document is created with a fixed head and
 * an empty body, each asset is laid out by a visitor that appends its details, applied parts and
 * test lines to that body, and Write saves the document to a stream. Both visitors find the body
 * with an XPath query on the shared document, so the skeleton's body element must exist before any
 * asset is laid out.
 */
using HtmlAgilityPack;
using _288Download.Models;
using System.IO;
using System;

namespace _288Download.Parsers
{
    public class ParserOutputHTML : IParserOutput
    {
        /// <summary>
        /// The single document that both visitors write into. Every asset is appended to the same
        /// body in call order.
        /// </summary>
        private HtmlDocument html_ = new HtmlDocument();

        public HtmlDocument HTML
        {
            get
            {
                return html_;
            }
        }

        /// <summary>
        /// Loads a fixed head with inline styles and an empty body. The body is the node both
        /// visitors look up with //body.
        /// </summary>
        public ParserOutputHTML(PageOptions po)
        {
            //Barebones syntax
            string HTMLSysntax = "<head>\r\n" +
            "                        <style>\r\n" +
            "                        body {\r\n" +
            "                            background-color: linen;\r\n" +
            "                        }\r\n" +
            "\r\n" +
            "                        h1 {\r\n" +
            "                            color: maroon;\r\n" +
            "                            margin-left: 40px;\r\n" +
            "                        } \r\n" +
            "                        </style>\r\n" +
            "                        </head>\r\n" +
            "                        <body></body>";

            html_.LoadHtml(HTMLSysntax);
        }

        public bool layoutAsset(Asset asset)
        {

            //Visitor pattern
            AssetLayoutVisitorHTML hv = new AssetLayoutVisitorHTML(html_);
            // A new visitor is made per asset but wraps the same document, so assets accumulate in
            // one page. The result is whatever the asset's Accept returns.
            return asset.Accept(hv);
        }

        public bool newPage()
        {
            // HTML output has no pages, so page breaks are ignored and reported as not done.
            return false;
        }

        /// <summary>
        /// Saves the whole document into the caller's stream. Failures are printed and reported as
        /// false instead of being thrown.
        /// </summary>
        public bool Write(Stream stream)
        {
            bool ret = false;
            try
            {
                html_.Save(stream);
                ret = true;
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
            }

            return ret;
        }
    }

    /// <summary>
    /// Appends one asset's heading, detail paragraphs, applied parts and test lines to the document
    /// body, in that order.
    /// </summary>
    class AssetLayoutVisitorHTML : IAssetVisitor
    {
        HtmlDocument html_;
        public AssetLayoutVisitorHTML(HtmlDocument html)
        {
            html_ = html;
        }

        /// <summary>
        /// Always returns true once it finishes. Exceptions are not caught here.
        /// </summary>
        public bool Visit(Asset asset)
        {
            bool ret = false;

            //Setup body
            HtmlNode bodyNode = html_.DocumentNode.SelectSingleNode("//body");

            //Spacing
            HtmlNode br = HtmlNode.CreateNode("<br>");
            bodyNode.ChildNodes.Add(br);
            bodyNode.ChildNodes.Add(br);

            //Title
            HtmlNode asstidNode = HtmlNode.CreateNode("<h1>Asset ID: " + Encode(asset.id) + "</h1>");
            bodyNode.ChildNodes.Add(asstidNode);


            //spacing
            bodyNode.ChildNodes.Add(br);


            layoutAssetTraceVariables(asset, bodyNode);

            layoutAssetAppliedParts(asset, bodyNode);

            //Tests!
            ResultLayoutVisitorHTML rv = new ResultLayoutVisitorHTML(html_);
            // testresults stays null when ParseAsset found no test lines, so this check skips the
            // section.
            if (null != asset.testresults)
            {
                foreach (ITestResult item in asset.testresults)
                {
                    item.Accept(rv);
                }
            }

            ret = true;
            return ret;
        }

        private static string Encode(string value)
        {
            // Maps null to an empty string and escapes characters such as < and & so that field
            // text appears as text and not as markup.
            return value == null ? string.Empty : HtmlDocument.HtmlEncode(value);
        }

        /// <summary>
        /// Writes a Details heading, then one paragraph per trace field in a fixed order. Null or
        /// empty fields are skipped, so the heading can appear with nothing under it.
        /// </summary>
        private void layoutAssetTraceVariables(Asset asset, HtmlNode parent)
        {
            //Section
            HtmlNode section = HtmlNode.CreateNode("<h2>Details</h2>");
            parent.ChildNodes.Add(section);

            //Description
            if (null != asset.description && asset.description.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Description: " + Encode(asset.description) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Client
            if (null != asset.client && asset.client.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Client: " + Encode(asset.client) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Site
            if (null != asset.site && asset.site.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Site: " + Encode(asset.site) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Location
            if (null != asset.location && asset.location.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Location: " + Encode(asset.location) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Make
            if (null != asset.make && asset.make.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Make: " + Encode(asset.make) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Model
            if (null != asset.model && asset.model.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Model: " + Encode(asset.model) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Serial number
            if (null != asset.serialno && asset.serialno.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Serial No: " + Encode(asset.serialno) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
            //Service code
            if (null != asset.serviceCode && asset.serviceCode.Length > 0)
            {
                HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>Service Code: " + Encode(asset.serviceCode) + "</p>");
                parent.ChildNodes.Add(assetTraceVarNode);
            }
        }

        private void layoutAssetAppliedParts(Asset asset, HtmlNode parent)
        {
            // The section, with a break before and after, appears only when ParseAsset created the
            // list, that is when at least one applied part was read.
            if (null != asset.appliedparts)
            {
                parent.ChildNodes.Add(HtmlNode.CreateNode("<br>"));
                HtmlNode section = HtmlNode.CreateNode("<h2>Applied Parts</h2>");
                parent.ChildNodes.Add(section);
                foreach (APSetup setup in asset.appliedparts)
                {
                    // module is read without a null check. ParseAsset fills it from a split field,
                    // which is never null.
                    if (setup.module.Length > 0)
                    {
                        // Module, type and connection are joined with no separator between them.
                        HtmlNode assetTraceVarNode = HtmlNode.CreateNode("<p>AP: " + Encode(setup.module) + Encode(setup.type) + Encode(setup.connection) + "</p>");
                        parent.ChildNodes.Add(assetTraceVarNode);
                    }
                }
                parent.ChildNodes.Add(HtmlNode.CreateNode("<br>"));
            }
        }
    }

    /// <summary>
    /// Appends one div per test result, giving only its type, to the shared body. All the overloads
    /// produce the same markup, whatever the result class.
    /// </summary>
    class ResultLayoutVisitorHTML : ITestResultVisitor
    {
        HtmlDocument html_;
        public ResultLayoutVisitorHTML(HtmlDocument HTML)
        {
            html_ = HTML;
        }

        private void layoutAssetTraceVariables() { }

        public void Visit(TestResultPolarity tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            // Type is concatenated into the markup without passing through Encode.
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        public void Visit(TestResultInfo tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        void ITestResultVisitor.Visit(TestResultVisual tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        void ITestResultVisitor.Visit(TestResultCustom tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        void ITestResultVisitor.Visit(TestResultLeakage tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        void ITestResultVisitor.Visit(TestResultInsulation tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }

        void ITestResultVisitor.Visit(TestResultEarthBond tr)
        {
            HtmlNode body = html_.DocumentNode.SelectSingleNode("//body");
            HtmlNode node = HtmlNode.CreateNode("<div>Test Type: " + tr.Type + "</div>");
            body.ChildNodes.Add(node);
        }
    }
}
