/*
 * Holds the record for one tested asset: its descriptive strings, the instrument, the test results
 * and the applied parts. It accepts an IAssetVisitor and returns the visitor's bool result.
 */
using System.Collections.Generic;

namespace _288Download.Models
{

	public class Asset
	{
		public Instrument instr = new Instrument();
		public string description;
		public string make;
		public string model;
		public string serialno;
		public string client;
		public string site;
		public string serviceCode;
		public string location;
		public string date;
		public string id;
		public string user;
		public string comment1;
		public string comment2;
		public string comment3;
		public string comment4;
		public string status;
		public string testsequence;
		public List<ITestResult> testresults;
		public List<APSetup> appliedparts;

		public bool Accept(IAssetVisitor visitor) { return visitor.Visit(this); }
	}
}
