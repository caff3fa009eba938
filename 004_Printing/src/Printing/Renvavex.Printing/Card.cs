/*
 * Carries the data for one card print job: name, code, front-side bitmap and colour flag.
 */
namespace Renvavex.Printing.Models
{
	using System.Drawing;

	public class Card
	{
		public string Name { get; set; }
		public string Code { get; set; }
		public Bitmap FrontImage { get; set; }
		public bool ColorPrint { get; set; }
	}
}
