/*
 * Output target for parsed assets: it lays out an Asset, starts a new page and writes the result
 * to a stream, each step returning a bool.
 */
using System.IO;
using _288Download.Models;

namespace _288Download.Parsers
{
	public interface IParserOutput
	{
		bool layoutAsset(Asset asset);
		bool newPage();
		bool Write(Stream stream);
	}
}
