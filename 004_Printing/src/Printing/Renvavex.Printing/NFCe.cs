/*
 * Holds the data an NFCe printout uses: header, client, numbering, dates, key, protocol and item
 * lines. Totals and dates are preformatted strings, and itens starts as an empty array rather than
 * null.
 */
namespace Renvavex.Printing.Models
{
	public class NFCe
	{
		public string client { get; set; }
		public string clientName { get; set; }
		public string header { get; set; }
		public string totalValue { get; set; }
		public string numbering { get; set; }
		public string emissionDate { get; set; }
		public NFCeItem[] itens { get; set; } = new NFCeItem[0];
		public string text { get; set; }
		public string danfe { get; set; }
		public string key { get; set; }
		public string protocol { get; set; }
		public bool mustPrintCompleteDANFE { get; set; }
	}

	public class NFCeItem
	{
		public string id { get; set; }
		public string name { get; set; }
		public decimal quantity { get; set; }
		public decimal value { get; set; }
	}
}
