/*
 * Describes the testing instrument, with make and model preset and the serial number left null
 * until assigned.
 */
namespace _288Download.Models
{
	public class Instrument
	{
		public string make = "Ralrorex";
		public string model = "Ralrorex 288+";
		public string serialno;
	}
}
