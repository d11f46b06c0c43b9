/*
 * Declares the header fields that both TCP packet interfaces inherit: identity bytes, header size,
 * version, a Guid and data type bytes.
 */
using System;

namespace Quasalia.Komado.KomadoCore
{
	public interface IKmdTcpPacket 
	{
		Byte[] Identity { get; set; }
		UInt32 HeaderSize { get; set; }
		UInt32 Version { get; set; }
		Guid Uuid { get; set; }
		Byte[] DataType { get; set; }
	 }
}
