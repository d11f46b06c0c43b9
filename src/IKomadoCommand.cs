/*
 * Declares a command that reports its CommandKind, for now only Get, and serializes itself to
 * bytes.
 */
using System;

namespace Quasalia.Komado.KomadoCore
{
	public enum CommandKind {
		Get = 0,
	}

	public interface IKomadoCommand
	{
		CommandKind Kind { get; }
		Byte[] ToBytes();
	}
}
