/*
 * Parses the first command-line argument as a GET command line and answers it with a packet
 * written to an in-memory stream. A successful parse gives an image packet that carries the
 * command's uuid, codec and rectangle. A FormatException gives an error packet with an empty Guid
 * and the parse-failure code. The stream is then rewound and read back through KmdTcpPacketMaker,
 * and the result is printed according to its packet type.
 */
using System;
using System.IO;
using System.Text;
using Quasalia.Komado.KomadoCore;

namespace KomadoExample
{
    /// <summary>
    /// Answers one GET line as the requested side does: parses it, replies with an image packet
    /// or an error packet, and reads that packet back.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The parser rejects a line without a CRLF terminator, so one is appended to the
            // argument here.
            byte[] bytes = Encoding.ASCII.GetBytes(args[0] + "\r\n");
            MemoryStream stream = new MemoryStream();
            try
            {
                // FromBytes returns the general command interface, so the cast assumes the
                // argument is a GET line.
                GetCommand cmd = (GetCommand)CommandMaker.FromBytes(bytes, 0, bytes.Length);
                Console.WriteLine("Version={0} Uuid={1} Codec={2} Rect={3}", cmd.Version, cmd.Uuid, cmd.Codec, cmd.Rect);

                KmdImage image = new KmdImage(cmd.Uuid);
                image.CodecID = cmd.Codec;
                image.TransferRect = cmd.Rect;
                image.WriteStream(stream);
            }
            catch (FormatException e)
            {
                Console.WriteLine("Parse failed: {0}", e.Message);
                KmdError error = new KmdError(Guid.Empty);
                error.Error1 = KmdErrorCode.FailedCommandParse;
                error.WriteStream(stream);
            }
            // Rewinds the stream so FromStream starts reading at the first byte of the packet just
            // written.
            stream.Position = 0;

            IKmdTcpPacket packet = KmdTcpPacketMaker.FromStream(stream);
            Console.WriteLine("Packet {0}: {1} bytes, version {2}, uuid {3}", Encoding.ASCII.GetString(packet.DataType), packet.HeaderSize, packet.Version, packet.Uuid);
            // Only an image or an error packet is written above, so the else branch casts straight
            // to KmdError.
            if (packet is KmdImage)
            {
                KmdImage img = (KmdImage)packet;
                Console.WriteLine("Codec={0} Rect={1}", img.CodecID, img.TransferRect);
            }
            else
            {
                KmdError err = (KmdError)packet;
                Console.WriteLine("Error1={0} Error2={1}", err.Error1, err.Error2);
            }
        }
    }
}
