/*
 * Tests CommandMaker.FromBytes on ASCII command lines. The cases cover parsing a GET line inside a
 * larger buffer, a round trip through GetCommand.ToBytes, and the exceptions raised for bad
 * framing, an out-of-range offset or count, missing or short fields, and a repeated parameter. The
 * Parse helper encodes a whole string and passes its full range, so any framing error comes from
 * the text alone.
 */
using System;
using System.Drawing;
using System.Text;
using Xunit;

namespace Quasalia.Komado.KomadoCore.Tests
{
    public class CommandTests
    {
        private static readonly Guid Id = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        private static IKomadoCommand Parse(string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line);
            return CommandMaker.FromBytes(bytes, 0, bytes.Length);
        }

        [Fact]
        public void FromBytes_ParsesGetLineAtOffset()
        {
            // Offset 2 skips the "xx" prefix, and a count of Length-4 ends right after CRLF, so
            // the trailing "yy" lies outside the window the parser may read.
            byte[] bytes = Encoding.ASCII.GetBytes("xxGET/VER=1.2/UUID=" + Id + "/CODEC=JPG/RECT=10,20,310,420\r\nyy");

            GetCommand cmd = (GetCommand)CommandMaker.FromBytes(bytes, 2, bytes.Length - 4);

            Assert.Equal(CommandKind.Get, cmd.Kind);
            // VER=1.2 is expected to come back as 102. A default GetCommand reports 100, which
            // fits 1.0.
            Assert.Equal(102, cmd.Version);
            Assert.Equal(Id, cmd.Uuid);
            Assert.Equal(CodecKind.JPG, cmd.Codec);
            // RECT gives left, top, right and bottom. For example, 10,20,310,420 gives a rectangle
            // 300 wide and 400 high.
            Assert.Equal(Rectangle.FromLTRB(10, 20, 310, 420), cmd.Rect);
        }

        [Fact]
        public void ToBytes_RoundTripsThroughFromBytes()
        {
            Assert.Equal(100, new GetCommand().Version);

            GetCommand sent = new GetCommand(102, Id, CodecKind.PNG, new Rectangle(10, 20, 300, 400));
            GetCommand got = (GetCommand)Parse(Encoding.ASCII.GetString(sent.ToBytes()));
            Assert.Equal(102, got.Version);
            Assert.Equal(Id, got.Uuid);
            Assert.Equal(CodecKind.PNG, got.Codec);
            Assert.Equal(new Rectangle(10, 20, 300, 400), got.Rect);

            // An empty rectangle leaves the RECT field out of the line altogether, and parsing
            // that line gives Rectangle.Empty back.
            sent = new GetCommand(110, Id, CodecKind.RAW, Rectangle.Empty);
            string line = Encoding.ASCII.GetString(sent.ToBytes());
            Assert.DoesNotContain("RECT", line);
            got = (GetCommand)Parse(line);
            Assert.Equal(110, got.Version);
            Assert.Equal(CodecKind.RAW, got.Codec);
            Assert.Equal(Rectangle.Empty, got.Rect);
        }

        [Fact]
        public void FromBytes_RejectsBadFramingAndRange()
        {
            // A short valid prefix, used only as the buffer for the offset and count checks below.
            byte[] bytes = Encoding.ASCII.GetBytes("GET/VER=1.0\r\n");

            // A line without CRLF, a lone LF and a lowercase "get" are each rejected, so framing
            // and the command name are matched exactly.
            Assert.Throws<FormatException>(() => Parse("GET/VER=1.0/UUID=" + Id + "/CODEC=PNG"));
            Assert.Throws<FormatException>(() => Parse("\n"));
            Assert.Throws<FormatException>(() => Parse("get/VER=1.0/UUID=" + Id + "/CODEC=PNG\r\n"));
            // An offset of -1, an offset equal to the length even with count 0, a negative count,
            // and an offset plus count past the array end (1 + Length) each throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => CommandMaker.FromBytes(bytes, -1, 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => CommandMaker.FromBytes(bytes, bytes.Length, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => CommandMaker.FromBytes(bytes, 0, -1));
            Assert.Throws<ArgumentOutOfRangeException>(() => CommandMaker.FromBytes(bytes, 1, bytes.Length));
        }

        /// <summary>
        /// The rows cover: no VER, VER without a minor part, no UUID, no CODEC, and RECT with three
        /// numbers instead of four.
        /// </summary>
        [Theory]
        [InlineData("GET/UUID=3f2504e0-4f89-11d3-9a0c-0305e82c3301/CODEC=PNG\r\n")]
        [InlineData("GET/VER=1/UUID=3f2504e0-4f89-11d3-9a0c-0305e82c3301/CODEC=PNG\r\n")]
        [InlineData("GET/VER=1.0/CODEC=PNG\r\n")]
        [InlineData("GET/VER=1.0/UUID=3f2504e0-4f89-11d3-9a0c-0305e82c3301\r\n")]
        [InlineData("GET/VER=1.0/UUID=3f2504e0-4f89-11d3-9a0c-0305e82c3301/CODEC=PNG/RECT=1,2,3\r\n")]
        public void FromParameters_RejectsMissingOrShortFields(string line)
        {
            Assert.Throws<FormatException>(() => Parse(line));
        }

        [Fact]
        public void FromBytes_RejectsRepeatedParameter()
        {
            // A repeated VER throws ArgumentException and not FormatException. Assert.Throws
            // checks the exact exception type.
            Assert.Throws<ArgumentException>(() => Parse("GET/VER=1.0/VER=1.0/UUID=" + Id + "/CODEC=PNG\r\n"));
        }
    }
}
