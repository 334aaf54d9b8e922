/*
 * Builds a code URL from a version, digit string and customer id on the command line and decodes
 * it straight back, or decodes one URL or parameter given alone, printing the decoder's flags and
 * fields.
 */
using System;
using DRANENEX.Code2D;

namespace Code2DExample
{
    /// <summary>
    /// Encodes a product code into a QR-code URL and decodes it back, or decodes a given URL or parameter.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 3)
            {
                Navigate navigate = Navigate.DefaultNavigate();
                // "-" leaves the version empty, which the usage text calls the standard rule.
                navigate.VersionNo = args[0] == "-" ? string.Empty : args[0];
                EncodeEntity entity = new EncodeEntity { Digit = args[1], CustomerId = args[2] };
                IEncoderAble encoder = CodeManager.CreateEncoder(navigate, entity);
                // A null encoder is reported as having no rule for the version and ends with exit
                // code 1.
                if (encoder == null)
                {
                    Console.WriteLine("No rule for version " + args[0]);
                    return 1;
                }
                string url = encoder.Data();
                Console.WriteLine("Success: " + encoder.Success);
                Console.WriteLine("ErrorMsg: " + encoder.ErrorMsg);
                Console.WriteLine("Data: " + url);
                // The freshly built URL goes through the same decoding path as a URL given on the
                // command line.
                Decode(url);
                return 0;
            }
            if (args.Length == 1)
            {
                Decode(args[0]);
                return 0;
            }
            Console.WriteLine("Usage: Code2DExample.exe VERSION DIGIT CUSTOMERID   (VERSION: - for the standard rule, 0, 1 or 2)");
            Console.WriteLine("       Code2DExample.exe URL_OR_PARAMETER");
            return 1;
        }

        private static void Decode(string text)
        {
            // Text containing "://" is taken as a full URL; anything else is taken as the
            // parameter part alone, e.g. a path with no scheme.
            IDecoderAble decoder = text.Contains("://")
                ? CodeManager.CreateGetDecoder(text)
                : CodeManager.CreateDecoderByParameter(text);
            // The runtime type name shows which version-specific decoder was chosen.
            Console.WriteLine("Decoder: " + decoder.GetType().Name);
            Console.WriteLine("Success: " + decoder.Success);
            Console.WriteLine("IsChecknum: " + decoder.IsChecknum);
            Console.WriteLine("ErrorMsg: " + decoder.ErrorMsg);
            Console.WriteLine("Protocol: " + decoder.Navigate.Protocol);
            Console.WriteLine("Domain: " + decoder.Navigate.Domain);
            Console.WriteLine("Port: " + decoder.Navigate.Port);
            Console.WriteLine("VersionNo: " + decoder.Navigate.VersionNo);
            Console.WriteLine("BizType: " + decoder.Header.BizType);
            Console.WriteLine("Digit: " + decoder.DecodeEntity.Digit);
            Console.WriteLine("CustomerId: " + decoder.DecodeEntity.CustomerId);
        }
    }
}
