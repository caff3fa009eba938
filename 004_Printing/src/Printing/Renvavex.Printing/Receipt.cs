/*
 * Holds receipt fields as already formatted strings, which ReceiptPrinter prints verbatim.
 */
namespace Renvavex.Printing.Models
{
	public class Receipt
	{
		public string name { get; set; }
		public string description { get; set; }
		public string cardNumber { get; set; }
		public string id { get; set; }
		public string value { get; set; }
		public string date { get; set; }
	}
}
