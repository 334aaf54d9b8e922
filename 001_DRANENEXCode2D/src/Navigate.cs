/*
 * Address parts of an encoded URL, the c code parameter, and a version number that CodeManager
 * uses to choose an encoder. All fields start as empty strings rather than null, so the Trim calls
 * in the encoders do not fail on an untouched instance.
 */
namespace DRANENEX.Code2D
{
    public class Navigate
    {
        private string protocol=string.Empty;
        private string domain=string.Empty;
        private string port=string.Empty;
        private string process=string.Empty;
        /// <summary>
        /// Backs Ccode: CodeEncoder appends it as "&amp;c=" and CodeDecoder fills it from the c
        /// parameter.
        /// </summary>
        private string ccodes=string.Empty;
        private string versionNo=string.Empty;
        internal Navigate()
        {
            
        }

        /// <summary>
        /// Protocol takes the first entry of Default2D.DEFAULT_HTTP, while Ccode and VersionNo stay
        /// empty. CodeManager therefore routes a default instance to CodeEncoder, and no "&amp;c="
        /// part is written.
        /// </summary>
        public static Navigate DefaultNavigate()
        {
            Navigate navigate = new Navigate();

            navigate.Protocol = Default2D.DEFAULT_HTTP[0];
            navigate.Domain = Default2D.DEFAULT_DOMAIN;
            navigate.Port = Default2D.DEFAULT_PORT;
            navigate.Process = Default2D.DEFAULT_PROCESS;
            return navigate;
        }

        public string Protocol
        {
            get
            {
                return protocol;
            }
            set
            {
                protocol = value;
            }
        }

        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        public string Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        public string Process
        {
            get
            {
                return process;
            }
            set
            {
                process = value;
            }
        }

        public string Ccode
        {
            get
            {
                return ccodes;
            }
            set
            {
                ccodes = value;
            }
        }

        public string VersionNo
        {
            get
            {
                return versionNo;
            }
            set
            {
                versionNo = value;
            }
        }
    }
}
