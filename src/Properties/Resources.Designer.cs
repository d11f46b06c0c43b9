using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Quasalia.Komado.KomadoCore.Properties
{
    /// <summary>
    /// ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Quasalia.Komado.KomadoCore.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string KMD_DATA_ERROR
        {
            get
            {
                return ResourceManager.GetString("KMD_DATA_ERROR", resourceCulture);
            }
        }

        internal static string KMD_DATA_IMAGE
        {
            get
            {
                return ResourceManager.GetString("KMD_DATA_IMAGE", resourceCulture);
            }
        }

        internal static string KMD_DEFAULT_TCP_PORT
        {
            get
            {
                return ResourceManager.GetString("KMD_DEFAULT_TCP_PORT", resourceCulture);
            }
        }

        internal static string KMD_DEFAULT_UDP_PORT
        {
            get
            {
                return ResourceManager.GetString("KMD_DEFAULT_UDP_PORT", resourceCulture);
            }
        }

        internal static string KMD_HEADER_ID
        {
            get
            {
                return ResourceManager.GetString("KMD_HEADER_ID", resourceCulture);
            }
        }

        internal static string KMD_MAJOR_VER
        {
            get
            {
                return ResourceManager.GetString("KMD_MAJOR_VER", resourceCulture);
            }
        }

        internal static string KMD_MINOTR_VER
        {
            get
            {
                return ResourceManager.GetString("KMD_MINOTR_VER", resourceCulture);
            }
        }

        internal static string KMD_REPLY_ID
        {
            get
            {
                return ResourceManager.GetString("KMD_REPLY_ID", resourceCulture);
            }
        }

        internal static string KMD_YELL_ID
        {
            get
            {
                return ResourceManager.GetString("KMD_YELL_ID", resourceCulture);
            }
        }

        internal static string KMD_YELL_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("KMD_YELL_TIMEOUT", resourceCulture);
            }
        }
    }
}
