/*
 * Serializes and parses a binary packet format. Each packet has a 32-byte common header (identity,
 * total size, version, UUID, data type) followed by a type-specific body: ten 32-bit fields for an
 * image (72 bytes in all) or two for an error (40 bytes). PacketHelper writes integers big-endian
 * and reorders GUID fields. KmdTcpPacketMaker.FromStream reads the header, checks whether the
 * whole packet is buffered, and dispatches on the data type to KmdImage or KmdError. Those types
 * reuse the header already read and forward their header properties to the KmdBase they wrap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Quasalia.Komado.KomadoCore
{
    /// <summary>
    /// Byte-order helpers shared by the packet types; each integer field in this file goes through
    /// them as a 32-bit unsigned value.
    /// </summary>
    internal static class PacketHelper
    {
        /// <summary>
        /// Writes big-endian. BitConverter yields machine order, so the bytes are reversed on
        /// little-endian hosts; for example, 72 goes out as 00 00 00 48.
        /// </summary>
        public static void WriteUInt32(Stream s, uint v)
        {
            byte[] bs = BitConverter.GetBytes(v);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bs);
            }
            s.Write(bs, 0, bs.Length);
        }

        public static void WriteGuid(Stream s, Guid guid)
        {
            // ToByteArray stores the first three GUID fields little-endian. On little-endian hosts
            // each of them is reversed, which gives the byte order of the GUID's text form.
            byte[] bs = guid.ToByteArray();

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bs, 0, 4);
                Array.Reverse(bs, 4, 2);
                Array.Reverse(bs, 6, 2);
            }
            s.Write(bs, 0, bs.Length);
        }
    
        /// <summary>
        /// Inverse of WriteUInt32: reads four big-endian bytes and reorders them for BitConverter.
        /// </summary>
        public static uint UInt32FromStream(Stream s)
        {
            byte[] bs = new byte[4];

            s.Read(bs, 0, bs.Length);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bs);
            }

            return BitConverter.ToUInt32(bs, 0);
        }

        /// <summary>
        /// Inverse of WriteGuid: the same three swaps restore the layout that the Guid(byte[])
        /// constructor expects.
        /// </summary>
        public static Guid GuidFromStream(Stream s)
        {
            byte[] bs = new byte[16];
            s.Read(bs, 0, bs.Length);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bs, 0, 4);
                Array.Reverse(bs, 4, 2);
                Array.Reverse(bs, 6, 2);
            }

            return new Guid(bs);
        }

        public static byte[] S2B(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }

        /// <summary>
        /// Uses the same major*100+minor encoding as GetCommand's default constructor, so version
        /// 1.2 is 102.
        /// </summary>
        public static uint Version
        {
            get
            {
                return uint.Parse(Properties.Resources.KMD_MAJOR_VER) * 100 + uint.Parse(Properties.Resources.KMD_MINOTR_VER);
            }
        }
    }

    /// <summary>
    /// Komadoプロトコルの基底パケットクラスです。
    /// </summary>
    public class KmdBase : IKmdTcpPacket
    {
        /// <summary>
        /// パケットサイズ
        /// </summary>
        public const uint PACKET_SIZE = 32;

        /// <summary>
        /// コンストラクタです。Komadoプロトコルは生成時に、すべてのメンバに値がいなければいけません。、
        /// </summary>
        /// <param name="s">ヘッダサイズ</param>
        /// <param name="id">UUID</param>
        /// <param name="dt">データタイプ</param>
        public KmdBase(uint s, Guid id, byte[] dt)
        {
            // The size argument is the whole packet length including the body: KmdImage passes 72
            // and KmdError 40, and KmdTcpPacketMaker compares it with the bytes buffered. Identity
            // and version come from this side's resources.
            identity = PacketHelper.S2B(Properties.Resources.KMD_HEADER_ID);
            headerSize = s;
            version = PacketHelper.Version;
            uuid = id;
            dataType = dt;
        }

        public void WriteStream(Stream s)
        {
            // The field order here must match FromStream. Identity and data type are written at
            // their actual length but read back as exactly four bytes each. The resource strings
            // must therefore be four ASCII characters for the header to total 32 bytes
            // (4+4+4+16+4).
            s.Write(identity, 0, identity.Length);
            PacketHelper.WriteUInt32(s, headerSize);
            PacketHelper.WriteUInt32(s, version);
            PacketHelper.WriteGuid(s, uuid);
            s.Write(dataType, 0, dataType.Length);
        }

        public static KmdBase FromStream(Stream s)
        {
            // The protected constructor leaves the fields at their defaults; each field is then
            // filled from the stream in write order.
            KmdBase kmd = new KmdBase();

            kmd.identity = new byte[4];
            s.Read(kmd.identity, 0, 4);
            kmd.headerSize = PacketHelper.UInt32FromStream(s);
            kmd.version = PacketHelper.UInt32FromStream(s);
            kmd.uuid = PacketHelper.GuidFromStream(s);
            kmd.dataType = new byte[4];
            s.Read(kmd.dataType, 0, 4);


            return kmd;
        }

        /// <summary>
        /// Used by FromStream, which assigns every field itself.
        /// </summary>
        protected KmdBase()
        {
        }

        public byte[] Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
            }
        }

        public uint HeaderSize
        {
            get
            {
                return headerSize;
            }
            set
            {
                headerSize = value;
            }
        }

        public uint Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public Guid Uuid
        {
            get
            {
                return uuid;
            }
            set
            {
                uuid = value;
            }
        }

        public byte[] DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        private Guid uuid = Guid.Empty;
        private byte[] identity;
        private uint headerSize;
        private uint version;
        private byte[] dataType;

    }

    /// <summary>
    /// Image packet: the 32-byte header followed by ten 32-bit fields, 72 bytes in all.
    /// </summary>
    public class KmdImage : IKmdTcpImagePacket
    {
        /// <summary>
        /// パケットサイズ
        /// </summary>
        public const uint PACKET_SIZE = 72;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="id">UUID</param>
        public KmdImage(Guid id)
        {
            // Sets the header size to the full 72 bytes and the data type to the image value that
            // the reader dispatches on.
            kmdBase = new KmdBase(KmdImage.PACKET_SIZE, id, PacketHelper.S2B(Properties.Resources.KMD_DATA_IMAGE));
        }

        protected KmdImage()
        {
            // FromStream replaces this header with one read from the stream or passed in.
            kmdBase = new KmdBase(KmdImage.PACKET_SIZE, Guid.Empty, PacketHelper.S2B(Properties.Resources.KMD_DATA_IMAGE));
        }

        /// <summary>
        /// After the header, the ten fields are written in a fixed order that FromStream reads back
        /// field by field.
        /// </summary>
        public void WriteStream(Stream s)
        {
            kmdBase.WriteStream(s);
            PacketHelper.WriteUInt32(s, frame);
            PacketHelper.WriteUInt32(s, codec);
            PacketHelper.WriteUInt32(s, left);
            PacketHelper.WriteUInt32(s, top);
            PacketHelper.WriteUInt32(s, right);
            PacketHelper.WriteUInt32(s, bottom);
            PacketHelper.WriteUInt32(s, colorDepth);
            PacketHelper.WriteUInt32(s, imgSize);
            PacketHelper.WriteUInt32(s, screenWidth);
            PacketHelper.WriteUInt32(s, screenHeight);
        }

        public static KmdImage FromStream(Stream s, KmdBase bs)
        {
            KmdImage img = new KmdImage();

            // A null header means the stream is positioned at the packet start. KmdTcpPacketMaker
            // instead passes the header it has already consumed, so the body follows directly.
            if (bs == null)
            {
                img.kmdBase = KmdBase.FromStream(s);
            }
            else
            {
                img.kmdBase = bs;
            }

            img.frame = PacketHelper.UInt32FromStream(s);
            img.codec = PacketHelper.UInt32FromStream(s);
            img.left = PacketHelper.UInt32FromStream(s);
            img.top = PacketHelper.UInt32FromStream(s);
            img.right = PacketHelper.UInt32FromStream(s);
            img.bottom = PacketHelper.UInt32FromStream(s);
            img.colorDepth = PacketHelper.UInt32FromStream(s);
            img.imgSize = PacketHelper.UInt32FromStream(s);
            img.screenWidth = PacketHelper.UInt32FromStream(s);
            img.screenHeight = PacketHelper.UInt32FromStream(s);

            return img;
        }

        public uint FrameID
        {
            get
            {
                return frame;
            }
            set
            {
                frame = value;
            }
        }

        public CodecKind CodecID
        {
            get
            {
                // The raw value is checked against the defined CodecKind members, so an unknown
                // codec received in a packet throws when this property is read, not when the
                // packet is parsed.
                if (!Enum.IsDefined(typeof(CodecKind), (int)codec))
                {
                    throw new InvalidOperationException("codec is not defined.");
                }
                return (CodecKind)codec;
            }
            set
            {
                codec = (uint)value;
            }
        }

        public Rectangle TransferRect
        {
            get
            {
                // Coordinates are stored as uint. In the default unchecked context, a negative
                // value such as -10 becomes 4294967286 in the setter and -10 again here.
                return Rectangle.FromLTRB((int)left, (int)top, (int)right, (int)bottom);
            }
            set
            {
                left = (uint)value.Left;
                top = (uint)value.Top;
                right = (uint)value.Right;
                bottom = (uint)value.Bottom;
            }
        }

        public uint ColorDepth
        {
            get
            {
                return colorDepth;
            }
            set
            {
                colorDepth = value;
            }
        }

        public uint ImageSize
        {
            get
            {
                return imgSize;
            }
            set
            {
                imgSize = value;
            }
        }

        public Size ScreenSize
        {
            get
            {
                return new Size((int)screenWidth, (int)screenHeight);
            }
            set
            {
                screenWidth = (uint)value.Width;
                screenHeight = (uint)value.Height;
            }
        }

        public byte[] Identity
        {
            get
            {
                return kmdBase.Identity;
            }
            set
            {
                kmdBase.Identity = value;
            }
        }

        public uint HeaderSize
        {
            get
            {
                return kmdBase.HeaderSize;
            }
            set
            {
                kmdBase.HeaderSize = value;
            }
        }

        public uint Version
        {
            get
            {
                return kmdBase.Version;
            }
            set
            {
                kmdBase.Version = value;
            }
        }

        public Guid Uuid
        {
            get
            {
                return kmdBase.Uuid;
            }
            set
            {
                kmdBase.Uuid = value;
            }
        }

        public byte[] DataType
        {
            get
            {
                return kmdBase.DataType;
            }
            set
            {
                kmdBase.DataType = value;
            }
        }

        /// <summary>
        /// Every KmdImage has a header: each constructor sets one and FromStream replaces it.
        /// </summary>
        private KmdBase kmdBase = null;
        private uint frame;
        private uint codec;
        private uint left;
        private uint top;
        private uint right;
        private uint bottom;
        private uint colorDepth;
        private uint imgSize;
        private uint screenWidth;
        private uint screenHeight;
    }

    /// <summary>
    /// Error packet: the 32-byte header plus two 32-bit error values, 40 bytes in all. It is built
    /// and parsed the same way as KmdImage.
    /// </summary>
    public class KmdError : IKmdTcpErrorPacket
    {
        /// <summary>
        /// パケットサイズ
        /// </summary>
        public const uint PACKET_SIZE = 40;

        public KmdError(Guid id)
        {
            kmdBase = new KmdBase(KmdError.PACKET_SIZE, id, PacketHelper.S2B(Properties.Resources.KMD_DATA_ERROR));
        }

        protected KmdError()
        {
            kmdBase = new KmdBase(KmdError.PACKET_SIZE, Guid.Empty, PacketHelper.S2B(Properties.Resources.KMD_DATA_ERROR));
        }

        public void WriteStream(Stream s)
        {
            kmdBase.WriteStream(s);
            PacketHelper.WriteUInt32(s, error1);
            PacketHelper.WriteUInt32(s, error2);
        }

        public static KmdError FromStream(Stream s, KmdBase bs)
        {
            KmdError err = new KmdError();

            if (bs == null)
            {
                err.kmdBase = KmdBase.FromStream(s);
            }
            else
            {
                err.kmdBase = bs;
            }

            err.error1 = PacketHelper.UInt32FromStream(s);
            err.error2 = PacketHelper.UInt32FromStream(s);

            return err;
        }

        /// <summary>
        /// Error1を表す。
        /// </summary>
        public KmdErrorCode Error1
        {
            get
            {
                // Error1 is checked against KmdErrorCode when read, while Error2 is returned as a
                // raw number.
                if (!Enum.IsDefined(typeof(KmdErrorCode), (int)error1))
                {
                    throw new InvalidOperationException("Error code is not defined.");
                }

                return (KmdErrorCode)error1;
            }
            set
            {
                error1 = (uint)value;
            }
        }

        /// <summary>
        /// Error2を表します。
        /// </summary>
        public uint Error2
        {
            get
            {
                return error2;
            }
            set
            {
                error2 = value;
            }
        }

        public byte[] Identity
        {
            get
            {
                return kmdBase.Identity;
            }
            set
            {
                kmdBase.Identity = value;
            }
        }

        public uint HeaderSize
        {
            get
            {
                return kmdBase.HeaderSize;
            }
            set
            {
                kmdBase.HeaderSize = value;
            }
        }

        public uint Version
        {
            get
            {
                return kmdBase.Version;
            }
            set
            {
                kmdBase.Version = value;
            }
        }

        public Guid Uuid
        {
            get
            {
                return kmdBase.Uuid;
            }
            set
            {
                kmdBase.Uuid = value;
            }
        }

        public byte[] DataType
        {
            get
            {
                return kmdBase.DataType;
            }
            set
            {
                kmdBase.DataType = value;
            }
        }

        private KmdBase kmdBase = null;
        private uint error1;
        private uint error2;
    }

    public static class KmdTcpPacketMaker
    {
        /// <summary>
        /// Needs a seekable stream, since it uses Length and Position. It returns null with nothing
        /// consumed when fewer than 32 bytes remain, the bare header when the body is incomplete,
        /// or a complete KmdImage or KmdError otherwise.
        /// </summary>
        public static IKmdTcpPacket FromStream(Stream stream)
        {
            // This size counts header and body together, like HeaderSize: with 50 bytes buffered a
            // 72-byte image packet is not ready yet, and with 72 or more it is.
            long size = stream.Length - stream.Position;

            if (size < KmdBase.PACKET_SIZE)
            {
                return null;
            }

            KmdBase kmdBase = KmdBase.FromStream(stream);

            // If the body is not all here the bare header is returned and its 32 bytes are put
            // back, so the next call reads the whole packet from its header.
            if (kmdBase.HeaderSize > size)
            {
                stream.Position -= KmdBase.PACKET_SIZE;
                return kmdBase;
            }

            // The data type bytes are compared, byte for byte, with the ASCII bytes of each
            // resource value.
            if (kmdBase.DataType.SequenceEqual(PacketHelper.S2B(Properties.Resources.KMD_DATA_IMAGE)))
            {
                return KmdImage.FromStream(stream, kmdBase);
            }

            if (kmdBase.DataType.SequenceEqual(PacketHelper.S2B(Properties.Resources.KMD_DATA_ERROR)))
            {
                return KmdError.FromStream(stream, kmdBase);
            }

            // An unknown data type throws after the 32 header bytes have been read, so the stream
            // is left positioned past the header.
            throw new ArgumentException("未定義のData typeです。");
        }
    }
}
