namespace Renvavex.QR
{
	public interface IQRCode
	{
		/// <summary>
		/// Returns the image's bytes, which Printer reads back with Image.FromStream.
		/// </summary>
		byte[] CreateQRCodeImage(string value);
	}
}
