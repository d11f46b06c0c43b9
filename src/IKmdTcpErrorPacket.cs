/*
 * Defines error codes and an error packet that adds a KmdErrorCode and a second unsigned value to
 * the common TCP header.
 */
using System;
namespace Quasalia.Komado.KomadoCore
{
	public enum KmdErrorCode 
	{
		NoError					= 0,
		FailedCommandParse		= 1,
		UndefinedCommand		= 2,
		UnknownVersion			= 3,
		UnknownCodec			= 4,
		InvalidImageRectangle	= 5,

		FailedToGetImage		= 1001,

		OtherError				= 10001
	}

	public interface IKmdTcpErrorPacket : IKmdTcpPacket
	{
		KmdErrorCode Error1 { get; set; }
		UInt32 Error2 { get; set; }
	 }
}
