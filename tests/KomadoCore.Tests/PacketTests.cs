using System;
using System.Drawing;
using System.IO;
using System.Text;
using Quasalia.Komado.KomadoCore;
using Xunit;

namespace Quasalia.Komado.KomadoCore.Tests
{
    public class PacketTests
    {
        private static readonly Guid Id = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        private static MemoryStream Bytes(Action<Stream> write, int keep)
        {
            MemoryStream all = new MemoryStream();
            write(all);
            return new MemoryStream(all.ToArray(), 0, keep);
        }

        [Fact]
        public void IamHere_YellAndReplyRoundTrip()
        {
            KmdUdpIamHere[] sent = { KmdUdpIamHere.MakeYell(Id), KmdUdpIamHere.MakeReply(Id) };
            KmdUdpIamHere.Kind[] kinds = { KmdUdpIamHere.Kind.Yell, KmdUdpIamHere.Kind.Replay };
            for (int i = 0; i < sent.Length; i++)
            {
                MemoryStream s = new MemoryStream();
                sent[i].WriteStream(s);
                Assert.Equal(KmdUdpIamHere.PACKET_SIZE, (uint)s.Length);
                s.Position = 0;

                KmdUdpIamHere got = KmdUdpIamHere.FromStream(s);
                Assert.Equal(KmdUdpIamHere.PACKET_SIZE, got.HeaderSize);
                Assert.Equal(100u, got.Version);
                Assert.Equal(Id, got.Uuid);
                Assert.Equal(kinds[i], got.KindIdentity);
            }
        }

        [Fact]
        public void IamHere_UnknownIdentityThrows()
        {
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
            MemoryStream s = new MemoryStream();
            sent.WriteStream(s);
            Assert.Equal(KmdImage.PACKET_SIZE, (uint)s.Length);
            s.Position = 0;

            KmdImage got = Assert.IsType<KmdImage>(KmdTcpPacketMaker.FromStream(s));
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
            MemoryStream s = new MemoryStream();
            sent.WriteStream(s);
            Assert.Equal(KmdError.PACKET_SIZE, (uint)s.Length);
            s.Position = 0;

            KmdError got = Assert.IsType<KmdError>(KmdTcpPacketMaker.FromStream(s));
            Assert.Equal(sent.Identity, got.Identity);
            Assert.Equal(sent.DataType, got.DataType);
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

            MemoryStream s = Bytes(img.WriteStream, (int)KmdBase.PACKET_SIZE - 1);
            Assert.Null(KmdTcpPacketMaker.FromStream(s));
            Assert.Equal(0, s.Position);

            s = Bytes(img.WriteStream, (int)KmdBase.PACKET_SIZE + 8);
            IKmdTcpPacket header = KmdTcpPacketMaker.FromStream(s);
            Assert.IsType<KmdBase>(header);
            Assert.Equal(KmdImage.PACKET_SIZE, header.HeaderSize);

            img.DataType = Encoding.ASCII.GetBytes("XXXX");
            s = Bytes(img.WriteStream, (int)KmdImage.PACKET_SIZE);
            Assert.Throws<ArgumentException>(() => KmdTcpPacketMaker.FromStream(s));
        }

        [Fact]
        public void UndefinedCodecOrErrorCodeThrowsWhenRead()
        {
            KmdImage img = new KmdImage(Id);
            KmdImage gotImg = (KmdImage)KmdTcpPacketMaker.FromStream(Bytes(img.WriteStream, (int)KmdImage.PACKET_SIZE));
            Assert.Throws<InvalidOperationException>(() => gotImg.CodecID);

            KmdError err = new KmdError(Id);
            err.Error1 = (KmdErrorCode)7;
            KmdError gotErr = (KmdError)KmdTcpPacketMaker.FromStream(Bytes(err.WriteStream, (int)KmdError.PACKET_SIZE));
            Assert.Throws<InvalidOperationException>(() => gotErr.Error1);
        }

        [Fact]
        public void Settings_ReadResourcesAsIntegers()
        {
            Assert.InRange(KomadoSettings.DefaultTcpPort, 1024, 65535);
            Assert.InRange(KomadoSettings.DefaultUdpPort, 1024, 65535);
            Assert.True(KomadoSettings.UdpYellReceiveTimeout > 0);
        }
    }
}
