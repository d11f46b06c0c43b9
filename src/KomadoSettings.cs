/*
 * Exposes default TCP and UDP ports and a receive timeout. Each is parsed from a string resource
 * with int.Parse on every access, so a missing or non-numeric resource throws at the caller.
 */
namespace Quasalia.Komado.KomadoCore
{
    public static class KomadoSettings
    {
        /// <summary>
        /// デフォルトのTCPポートを取得する
        /// </summary>
        public static int DefaultTcpPort
        {
            get
            {
                return int.Parse(Properties.Resources.KMD_DEFAULT_TCP_PORT);
            }
        }

        /// <summary>
        /// デフォルトのUDPポートを取得する
        /// </summary>
        public static int DefaultUdpPort
        {
            get
            {
                return int.Parse(Properties.Resources.KMD_DEFAULT_UDP_PORT);
            }
        }

        public static int UdpYellReceiveTimeout
        {
            get
            {
                return int.Parse(Properties.Resources.KMD_YELL_TIMEOUT);
            }
        }
    }
}
