/*
 * Encodes a string as a QR code with QRCoder and returns it as bitmap image bytes.
 */
using Renvavex.QR;
using QRCoder;

namespace Renvavex.QRCoder
{
	public class QRCoderAdapter : IQRCode
	{
		public byte[] CreateQRCodeImage(string value)
		{
			QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
			// Medium error correction, with the text forced to UTF-8 without a BOM; -1 lets
			// QRCoder pick the smallest fitting version.
			QRCodeData qrCodeData = qrCodeGenerator.CreateQrCode(value, QRCodeGenerator.ECCLevel.M, true, false, QRCodeGenerator.EciMode.Utf8, -1);
			BitmapByteQRCode bitmapByteQRCode = new BitmapByteQRCode(qrCodeData);
			// Each QR module is drawn 20 pixels wide.
			return bitmapByteQRCode.GetGraphic(20);
		}
	}
}
