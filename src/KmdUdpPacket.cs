/*
 * Declares the header fields of a UDP packet, the same four as the TCP header without its data
 * type.
 */
using System;

namespace Quasalia.Komado.KomadoCore
{
	public interface KmdUdpPacket
	{
		Byte[] Identity { get; set; }
		UInt32 HeaderSize { get; set; }
		UInt32 Version { get; set; }
		Guid Uuid { get; set; }
	}
}
