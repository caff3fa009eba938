/*
 * Holds what an image print job needs: the document name, the target printer name and the image,
 * given as a string.
 */
using Renvavex.Printing.Models;
using System.Drawing.Printing;

namespace Renvavex.Printing.Models
{
	public class ImagePrintModel
	{
		public string DocumentName { get; set; }
		public string PrinterName { get; set; }
		public string ImageToPrint { get; set; }
	}
}
