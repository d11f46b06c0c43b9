/*
 * Holds the IP address of a host that answered; the address is fixed at construction and exposed
 * read-only.
 */
using System.Net;

namespace Quasalia.Komado.KomadoCore
{
    /// <summary>
    /// Yellを出した先、Komadoがreplyを返した送信点を表すクラスです。
    /// </summary>
    public class KomadoPoint
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="ip">IPアドレス</param>
        public KomadoPoint(IPAddress ip)
        {
            ipAddress = ip;
        }

        /// <summary>
        /// IPアドレスを取得する。
        /// </summary>
        public IPAddress IpAddress
        {
            get
            {
                return ipAddress;
            }
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private IPAddress ipAddress;
    }
}
