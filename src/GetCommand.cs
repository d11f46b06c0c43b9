/*
 * Represents the GET command in both directions. ToBytes renders the version, UUID, codec and
 * optional rectangle as a slash-separated ASCII line ending in CR LF. FromParameters rebuilds a
 * command from the key/value pairs that CommandMaker.ParseCommandLine extracts from such a line.
 * Values live in one dictionary keyed by the parameter names, and each typed property casts the
 * stored object back. VER, UUID and CODEC are required when parsing; RECT is optional, and when it
 * is absent the rectangle is Rectangle.Empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace Quasalia.Komado.KomadoCore
{
    public class GetCommand : IKomadoCommand
    {
        public const string CMD = "GET";

        public const string VER = "VER";
        public const string UUID = "UUID";
        public const string CODEC = "CODEC";
        public const string RECT = "RECT";

        private static readonly string[] ParameterNames = new string[]{VER, UUID, CODEC, RECT};

        /// <summary>
        /// Holds the boxed property values. A getter throws KeyNotFoundException for a key that has
        /// not been set yet.
        /// </summary>
        Dictionary<string, object> parameters = new Dictionary<string, object>();


        /// <summary>
        /// Only VER is filled here, as major*100+minor from the resources (major 1, minor 2 gives
        /// 102). Uuid, Codec and Rect must be set before ToBytes reads them.
        /// </summary>
        public GetCommand()
        {
            parameters[VER] = int.Parse(Properties.Resources.KMD_MAJOR_VER) * 100 + int.Parse(Properties.Resources.KMD_MINOTR_VER);
        }

        public GetCommand(int version, Guid uuid, CodecKind codec, Rectangle rect)
        {
            parameters.Add(VER, version);
            parameters.Add(UUID, uuid);
            parameters.Add(CODEC, codec);
            parameters.Add(RECT, rect);
        }

        #region IKomadoCommand メンバ

        public CommandKind Kind
        {
            get { return CommandKind.Get; }
        }

        public byte[] ToBytes()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(CMD);
            // Written as major.minor, e.g. 102 becomes "1.2", as FromParameters reads it back.
            sb.Append('/').Append(VER).Append('=').Append(Version / 100).Append('.').Append(Version % 100);
            sb.Append('/').Append(UUID).Append('=').Append(Uuid.ToString());
            sb.Append('/').Append(CODEC).Append('=').Append(Codec.ToString());
            // An empty rectangle is left out, and FromParameters restores Rectangle.Empty when
            // RECT is missing, so the value survives a round trip. The rectangle is sent as
            // left,top,right,bottom: Rectangle(10,20,300,200) becomes "10,20,310,220", which
            // FromLTRB reads back.
            if (!Rect.IsEmpty)
            {
                sb.Append('/').Append(RECT).Append('=');
                sb.Append(Rect.Left).Append(',');
                sb.Append(Rect.Top).Append(',');
                sb.Append(Rect.Right).Append(',');
                sb.Append(Rect.Bottom);
            }
            sb.Append("\r\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        public int Version
        {
            get { return (int)parameters[VER]; }
            set { parameters[VER] = value; }
        }

        public Guid Uuid
        {
            get { return (Guid)parameters[UUID]; }
            set { parameters[UUID] = value; }
        }

        public CodecKind Codec
        {
            get { return (CodecKind)parameters[CODEC]; }
            set { parameters[CODEC] = value; }
        }

        public Rectangle Rect
        {
            get { return (Rectangle)parameters[RECT]; }
            set { parameters[RECT] = value; }
        }

        public static GetCommand FromParameters(IDictionary<string, string> prms)
        {
            GetCommand cmd = new GetCommand();

            if (prms.Keys.Contains(VER))
            {
                // Only the first two dot-separated parts are used. "1.2" gives 102, and a value
                // with no dot is rejected.
                string[] v = prms[VER].Split('.');
                if (v.Length < 2)
                {
                    throw new FormatException("バージョン情報の取得に失敗");
                }

                cmd.Version = int.Parse(v[0]) * 100 + int.Parse(v[1]);
            }
            else
            {
                throw new FormatException("バージョン情報の取得に失敗");
            }

            if (prms.Keys.Contains(UUID))
            {
                // The Guid string constructor accepts the default format that Uuid.ToString()
                // writes, and it throws FormatException on malformed text.
                cmd.Uuid = new Guid(prms[UUID]);
            }
            else
            {
                throw new FormatException("UUID情報の取得に失敗");
            }

            if (prms.Keys.Contains(CODEC))
            {
                // Enum.Parse matches the member name that Codec.ToString() writes,
                // case-sensitively.
                cmd.Codec = (CodecKind)Enum.Parse(typeof(CodecKind), prms[CODEC]);
            }
            else
            {
                throw new FormatException("CODEC情報の取得に失敗");
            }

            if (prms.Keys.Contains(RECT))
            {
                string[] v = prms[RECT].Split(',');
                if (v.Length < 4)
                {
                    throw new FormatException("矩形範囲の取得に失敗");
                }
                else
                {
                    cmd.Rect = Rectangle.FromLTRB(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]));
                }
            }
            else
            {
                cmd.Rect = Rectangle.Empty;
            }

            return cmd;
        }

        #endregion

    }
}
