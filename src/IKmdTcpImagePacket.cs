/*
 * Defines codec identifiers and an image packet that adds frame, codec, rectangle, color depth,
 * byte size and screen size to the common TCP header.
 */
using System;
using System.Drawing;

namespace Quasalia.Komado.KomadoCore
{
	/// <summary>
	/// Numbering starts at 1, so a zero value names no codec.
	/// </summary>
	public enum CodecKind {
		RAW = 1,
		PNG = 2,
		JPG = 3,
	}

	public interface IKmdTcpImagePacket : IKmdTcpPacket
	{
		UInt32 FrameID { get; set; }
		CodecKind CodecID { get; set; }
		Rectangle TransferRect { get; set; }
		UInt32 ColorDepth { get; set; }
		UInt32 ImageSize { get; set; }
		Size ScreenSize { get; set; }
	 }
}
