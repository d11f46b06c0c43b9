/*
 * Round-trips packets through memory streams. The cases cover UDP presence packets of both kinds,
 * image and error TCP packets decoded by KmdTcpPacketMaker, the maker's result on short or
 * unrecognised input, getters that reject undefined codec or error values, and the range of the
 * settings values. Each case writes through a packet's WriteStream, checks that the byte count
 * equals the type's PACKET_SIZE, and reads the bytes back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Xunit;

namespace Quasalia.Komado.KomadoCore.Tests
{
    public class PacketTests
    {
        private static readonly Guid Id = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        /// <summary>
        /// Runs a WriteStream call into a fresh stream and returns everything it wrote, so the
        /// length can be checked and the bytes fed to a reader.
        /// </summary>
        private static byte[] Written(Action<Stream> write)
        {
            MemoryStream s = new MemoryStream();
            write(s);
            return s.ToArray();
        }

        [Fact]
        public void IamHere_YellAndReplyRoundTrip()
        {
            // The expected kinds are paired by index with the packets sent: the yell first, then
            // the reply.
            KmdUdpIamHere[] sent = { KmdUdpIamHere.MakeYell(Id), KmdUdpIamHere.MakeReply(Id) };
            KmdUdpIamHere.Kind[] kinds = { KmdUdpIamHere.Kind.Yell, KmdUdpIamHere.Kind.Replay };
            for (int i = 0; i < sent.Length; i++)
            {
                byte[] bytes = Written(sent[i].WriteStream);
                // Exactly PACKET_SIZE bytes are written. The same value comes back as HeaderSize,
                // along with version 100.
                Assert.Equal(KmdUdpIamHere.PACKET_SIZE, (uint)bytes.Length);

                KmdUdpIamHere got = KmdUdpIamHere.FromStream(new MemoryStream(bytes));
                Assert.Equal(KmdUdpIamHere.PACKET_SIZE, got.HeaderSize);
                Assert.Equal(100u, got.Version);
                Assert.Equal(Id, got.Uuid);
                Assert.Equal(kinds[i], got.KindIdentity);
            }
        }

        [Fact]
        public void IamHere_UnknownIdentityThrows()
        {
            // An identity matching neither kind is accepted by the constructor. The exception only
            // comes when KindIdentity is read.
            KmdUdpIamHere pct = new KmdUdpIamHere(Encoding.ASCII.GetBytes("ABCD"), Id);
            Assert.Throws<InvalidOperationException>(() => pct.KindIdentity);
        }

        [Fact]
        public void Image_RoundTripsThroughPacketMaker()
        {
            KmdImage sent = new KmdImage(Id);
            sent.FrameID = 7;
            sent.CodecID = CodecKind.JPG;
            sent.TransferRect = Rectangle.FromLTRB(1, 2, 30, 40);
            sent.ColorDepth = 24;
            sent.ImageSize = 5000;
            sent.ScreenSize = new Size(1024, 768);
            byte[] bytes = Written(sent.WriteStream);
            Assert.Equal(KmdImage.PACKET_SIZE, (uint)bytes.Length);

            // IsType checks the exact runtime type and returns the packet already cast to
            // KmdImage.
            KmdImage got = Assert.IsType<KmdImage>(KmdTcpPacketMaker.FromStream(new MemoryStream(bytes)));
            Assert.Equal(sent.Identity, got.Identity);
            Assert.Equal(sent.DataType, got.DataType);
            Assert.Equal(KmdImage.PACKET_SIZE, got.HeaderSize);
            Assert.Equal(100u, got.Version);
            Assert.Equal(Id, got.Uuid);
            Assert.Equal(7u, got.FrameID);
            Assert.Equal(CodecKind.JPG, got.CodecID);
            Assert.Equal(Rectangle.FromLTRB(1, 2, 30, 40), got.TransferRect);
            Assert.Equal(24u, got.ColorDepth);
            Assert.Equal(5000u, got.ImageSize);
            Assert.Equal(new Size(1024, 768), got.ScreenSize);
        }

        [Fact]
        public void Error_RoundTripsThroughPacketMaker()
        {
            KmdError sent = new KmdError(Id);
            sent.Error1 = KmdErrorCode.FailedToGetImage;
            sent.Error2 = 9;
            byte[] bytes = Written(sent.WriteStream);
            Assert.Equal(KmdError.PACKET_SIZE, (uint)bytes.Length);

            KmdError got = Assert.IsType<KmdError>(KmdTcpPacketMaker.FromStream(new MemoryStream(bytes)));
            Assert.Equal(sent.Identity, got.Identity);
            Assert.Equal(sent.DataType, got.DataType);
            // The maker rejects an unknown DataType, so image and error packets must carry
            // different DataType values to come back as the right types.
            Assert.NotEqual(new KmdImage(Id).DataType, got.DataType);
            Assert.Equal(KmdError.PACKET_SIZE, got.HeaderSize);
            Assert.Equal(Id, got.Uuid);
            Assert.Equal(KmdErrorCode.FailedToGetImage, got.Error1);
            Assert.Equal(9u, got.Error2);
        }

        [Fact]
        public void PacketMaker_ShortOrUnknownInput()
        {
            KmdImage img = new KmdImage(Id);

            // One byte short of the base header: FromStream returns null and leaves Position at 0.
            MemoryStream s = new MemoryStream(Written(img.WriteStream), 0, (int)KmdBase.PACKET_SIZE - 1);
            Assert.Null(KmdTcpPacketMaker.FromStream(s));
            Assert.Equal(0, s.Position);

            // The base header plus 8 bytes is less than a full image packet. The maker returns a
            // plain KmdBase whose HeaderSize already reports the full image size, and it restores
            // Position to 0.
            s = new MemoryStream(Written(img.WriteStream), 0, (int)KmdBase.PACKET_SIZE + 8);
            IKmdTcpPacket header = KmdTcpPacketMaker.FromStream(s);
            Assert.IsType<KmdBase>(header);
            Assert.Equal(KmdImage.PACKET_SIZE, header.HeaderSize);
            Assert.Equal(0, s.Position);

            // DataType is settable. Four unrecognised bytes make FromStream throw
            // ArgumentException instead of returning a header.
            img.DataType = Encoding.ASCII.GetBytes("XXXX");
            s = new MemoryStream(Written(img.WriteStream));
            Assert.Throws<ArgumentException>(() => KmdTcpPacketMaker.FromStream(s));
        }

        [Fact]
        public void UndefinedCodecOrErrorCodeThrowsWhenRead()
        {
            // A KmdImage whose CodecID was never set writes a codec value that the getter rejects
            // once the packet is read back.
            KmdImage img = new KmdImage(Id);
            KmdImage gotImg = (KmdImage)KmdTcpPacketMaker.FromStream(new MemoryStream(Written(img.WriteStream)));
            Assert.Throws<InvalidOperationException>(() => gotImg.CodecID);

            KmdError err = new KmdError(Id);
            // The setter accepts 7 even though no KmdErrorCode member is defined for it. Only
            // reading Error1 back throws.
            err.Error1 = (KmdErrorCode)7;
            KmdError gotErr = (KmdError)KmdTcpPacketMaker.FromStream(new MemoryStream(Written(err.WriteStream)));
            Assert.Throws<InvalidOperationException>(() => gotErr.Error1);
        }

        [Fact]
        public void Settings_ReadResourcesAsIntegers()
        {
            // Only ranges are checked: both ports lie in 1024..65535 and the yell timeout is
            // positive. Exact values are not fixed by the test.
            Assert.InRange(KomadoSettings.DefaultTcpPort, 1024, 65535);
            Assert.InRange(KomadoSettings.DefaultUdpPort, 1024, 65535);
            Assert.True(KomadoSettings.UdpYellReceiveTimeout > 0);
        }
    }
}
