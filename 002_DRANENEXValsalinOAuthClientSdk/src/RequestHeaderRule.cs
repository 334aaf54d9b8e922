/*
 * Builds the value of the sign request header. Selected header entries are lowercased into
 * canonical text, which is hashed with SHA-1 and then signed with a two-step HMAC-SHA256 keyed
 * from the app secret and the request uuid. A caller constructs it with the header dictionary and
 * secret, then calls getAuthorizationContent; getGmtTimeStr supplies the timestamp value placed in
 * that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace DRANENEX.Valsalin.OAuth.ClientSdk
{
    internal class RequestHeaderRule
    {
        private String appSercet;
        private string[] hexDigits = { "0", "1", "2", "3", "4", "5", "6", "7",
        "8", "9", "a", "b", "c", "d", "e", "f", "g" };
        /// <summary>
        /// Only these keys enter the canonical text; any other dictionary entries are skipped.
        /// </summary>
        private string[] secretKey = { "grant_type", @"dranenex-sdk-req-uuid", @"dranenex-sdk-req-timestamp", "app_key" };

        private Dictionary<string, string> requireAttr;

        public RequestHeaderRule(Dictionary<string, string> requireAttr, string appSercet)
        {
            this.appSercet = appSercet;
            this.requireAttr = requireAttr;
        }
        public string getAuthorizationContent()
        {
            StringBuilder sb = new StringBuilder();
            // Lines appear in the dictionary's enumeration order, so changing the caller's entries
            // or their order may change the signature.
            foreach (var item in requireAttr)
            {
                if (secretKey.Contains(item.Key))
                {
                    string keyNotation = item.Key.ToLower();
                    sb.Append(keyNotation);
                    sb.Append(":");
                    // Values are lowercased too, so a mixed-case app key signs the same as its
                    // lowercase form.
                    sb.Append(item.Value.ToLower());
                    sb.Append("\n");

                }
            }
            // Throws KeyNotFoundException if the uuid entry is missing; its value is the HMAC data
            // in the first derivation step.
            string accessNo = requireAttr["dranenex-sdk-req-uuid"];
            return getSignatureKey(appSercet, accessNo, sb.ToString());




        }
        public static string getGmtTimeStr()
        {
            // Seconds since the Unix epoch in UTC as a decimal string; for example 100.4 elapsed
            // seconds gives "100", since Convert.ToInt64 rounds.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// Two-step derivation: HMAC-SHA256 of the request id keyed by "dranenex"+secret yields a
        /// per-request key, which then signs the lowercase hex SHA-1 of the canonical text.
        /// </summary>
        private String getSignatureKey(String key, String reqId, String strToSign)
        {
            var inputBytes = System.Text.Encoding.UTF8.GetBytes(strToSign);

            var hash = SHA1.Create().ComputeHash(inputBytes);
            var stringToSignHex = BitConverter.ToString(hash).Replace("-", "").ToLower();

            var needSignature = System.Text.Encoding.UTF8.GetBytes("dranenex" + key);
            var hmacSHA256Keys = HmacSHA256(reqId, needSignature);

            var hmacSHA256StrToSign = HmacSHA256(stringToSignHex, hmacSHA256Keys);
            return byteArrayToHexString(hmacSHA256StrToSign);
        }
        private byte[] HmacSHA256(String data, byte[] key)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                var dataBytes = System.Text.Encoding.UTF8.GetBytes(data);
                var result = hmac.ComputeHash(dataBytes);
                return result;
            }

        }

        private String byteArrayToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            for (var i = 0; i < bytes.Length; i++)
            {
                sb.Append(byteToHexString(bytes[i]));
            }
            return sb.ToString();
        }

        private String byteToHexString(byte b)
        {
            int n = b;
            if (n < 0)
            {
                n = n + 256;
            }
            // Splits the byte into high and low nibbles, e.g. 0x3C = 60 gives 60/16 = 3 and 60%16
            // = 12, so "3c".
            var d1 = Convert.ToInt32(n / 16);
            var d2 = Convert.ToInt32(n % 16);
            return hexDigits[d1] + hexDigits[d2];
        }

    }
}
