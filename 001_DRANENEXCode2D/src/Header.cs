/*
 * Header data written before the content: the security type as one digit and a one-character
 * business type. Instances come from DefaultHeader or ExtendHeader, which differ only in the
 * business type taken from Default2D, while CodeDecoder fills its own instance during parsing.
 */
namespace DRANENEX.Code2D
{
    public class Header
    {
        private SecurityEnum security=SecurityEnum.NoneEncrypt;
        private string biztype=string.Empty;
        internal Header()
        {

        }

        public static Header DefaultHeader()
        {
            Header header = new Header();
            header.Security = Default2D.DEFAULT_SECURITY;
            header.BizType = Default2D.DEFAULT_BIZTYPE;
            return header;
        }

        public static Header ExtendHeader()
        {
            Header header = new Header();
            header.Security = Default2D.DEFAULT_SECURITY;
            header.BizType = Default2D.EXTEND_BIZTYPE;
            return header;
        }

        public SecurityEnum Security
        {
            get
            {
                return security;
            }
            set
            {
                security = value;
            }
        }
        public string BizType
        {
            get
            {
                return biztype;
            }
            set
            {
                biztype = value;
            }
        }
    }
}
