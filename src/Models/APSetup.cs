/*
 * Holds the module, type and connection strings of one entry in Asset.appliedparts.
 */
namespace _288Download.Models
{
	public class APSetup
	{
		public string module;
		public string type;
		public string connection;
	}
}
