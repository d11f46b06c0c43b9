/*
 * Declares the receiving contract: Connect, request a screen rectangle in a given CodecKind, and
 * get images with their image and display rectangles through ReceiveImageEvent.
 */
using System;
using System.Drawing;

namespace Quasalia.Komado.KomadoCore
{
	public delegate void ReceiveImageHandler(Image image, Rectangle imageRect, Rectangle displayRect);

	public interface IAntennaReceiver {
		void Connect();
		void Close();
		Boolean IsRunning();
		void RequireImage(Rectangle rect, CodecKind codec);

		event KomadoCallbackHandler CallbackEvent;
		event ReceiveImageHandler ReceiveImageEvent;
	}
}
