/*
 * Builds, writes and reads the UDP presence packet: identity bytes, header size, protocol version
 * and a Guid. MakeYell and MakeReply take the identity from resources, WriteStream emits the
 * fields in order, FromStream reads them back in the same order, and KindIdentity tells which of
 * the two identities arrived.
 */
using System;
using System.Linq;
using System.IO;

namespace Quasalia.Komado.KomadoCore
{
	public class KmdUdpIamHere : KmdUdpPacket {
		public enum Kind {
			Yell,
			Replay
		};

		/// <summary>
		/// 4 identity bytes + 4 header size + 4 version + 16 Guid bytes = 28, the layout FromStream
		/// reads.
		/// </summary>
		public const UInt32 PACKET_SIZE = 28;
		static public KmdUdpIamHere MakeYell(Guid id) { return new KmdUdpIamHere(PacketHelper.S2B(Properties.Resources.KMD_YELL_ID), id); }
		static public KmdUdpIamHere MakeReply(Guid id) { return new KmdUdpIamHere(PacketHelper.S2B(Properties.Resources.KMD_REPLY_ID), id); }

		private Guid uuid = Guid.Empty;
		private byte[] identity;
		private UInt32 headerSize;
		private UInt32 version;

		/// <summary>
		/// Leaves every field at its default so FromStream can fill them; identity stays null until
		/// assigned.
		/// </summary>
		protected KmdUdpIamHere() {
		}

		public KmdUdpIamHere(byte[] udpID, Guid id) {
			identity = udpID;
			headerSize = PACKET_SIZE;
			version = PacketHelper.Version;
			uuid = id;
		}

		/// <summary>
		/// Field order must match FromStream; changing one side alone shifts every later field.
		/// </summary>
		public void WriteStream(Stream s) {
			s.Write(identity, 0, identity.Length);
			PacketHelper.WriteUInt32(s, headerSize);
			PacketHelper.WriteUInt32(s, version);
			PacketHelper.WriteGuid(s, uuid);
		}

		/// <summary>
		/// Reads exactly 4 identity bytes, so an identity of another length written by WriteStream
		/// would misalign the header size, version and Guid.
		/// </summary>
		static public KmdUdpIamHere FromStream(Stream s) {
			KmdUdpIamHere pct = new KmdUdpIamHere();
			pct.identity = new byte[4];
			s.Read(pct.identity, 0, 4);
			pct.headerSize = PacketHelper.UInt32FromStream(s);
			pct.version = PacketHelper.UInt32FromStream(s);
			pct.uuid = PacketHelper.GuidFromStream(s);
			return pct;
		}

		/// <summary>
		/// Compares the raw identity with both resource IDs byte by byte; an identity matching
		/// neither throws InvalidOperationException.
		/// </summary>
		public KmdUdpIamHere.Kind KindIdentity {
			get { 
				if (identity.SequenceEqual(PacketHelper.S2B(Properties.Resources.KMD_YELL_ID))) return KmdUdpIamHere.Kind.Yell;
				if (identity.SequenceEqual(PacketHelper.S2B(Properties.Resources.KMD_REPLY_ID))) return KmdUdpIamHere.Kind.Replay;
				throw new InvalidOperationException();
			}
		}

		public byte[] Identity {
			get { return identity; }
			set { identity = value; }
		}

		public UInt32 HeaderSize {
			get { return headerSize; }
			set { headerSize = value; }
		}

		public UInt32 Version {
			get { return version; }
			set { version = value; }
		}

		public Guid Uuid {
			get { return uuid; }
			set { uuid = value; }
		}
	}
}
