/*
 * Holds a signed header, a canonical request and a signature as plain settable strings, with no
 * logic or validation.
 */
using System;

namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    public class AuthInfo
    {
        public String SignedHeader
        {
            get;
            set;
        }
        public String CanonRequest
        {
            get;
            set;
        }
        public String Signature
        {
            get;
            set;
        }
    }

}
