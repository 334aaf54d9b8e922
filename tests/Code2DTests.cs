/*
 * Checks that encoders built for each version rule produce URLs that the matching decoders read
 * back with the check part verified, and that each wrong input gives the expected failure and
 * message. Helpers build encoders from the default Navigate with a version and an optional domain,
 * assert a successful decode, forge a version-six URL, and alter the last character to break a
 * check.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DRANENEX.Code2D;
using Xunit;

namespace DRANENEX.Tests
{
    public class Code2DTests
    {
        /// <summary>
        /// Eleven digits, shared by every round trip below.
        /// </summary>
        private const string Digit = "12345678901";

        /// <summary>
        /// A null domain keeps the one DefaultNavigate supplies.
        /// </summary>
        private static IEncoderAble NewEncoder(string versionNo, string customerId, string domain = null)
        {
            Navigate navigate = Navigate.DefaultNavigate();
            navigate.VersionNo = versionNo;
            if (domain != null)
            {
                navigate.Domain = domain;
            }
            return CodeManager.CreateEncoder(navigate, new EncodeEntity { Digit = Digit, CustomerId = customerId });
        }

        private static string Encode(string versionNo, string customerId, string domain = null)
        {
            IEncoderAble encoder = NewEncoder(versionNo, customerId, domain);
            string url = encoder.Data();
            // Success is read after Data(), as everywhere here; ErrorMsg becomes the failure text.
            Assert.True(encoder.Success, encoder.ErrorMsg);
            return url;
        }

        private static void AssertDecoded(IDecoderAble decoder, string digit, string customerId)
        {
            Assert.True(decoder.Success, decoder.ErrorMsg);
            // Asserts the check flag as well as Success; the tampering tests expect both to be
            // false.
            Assert.True(decoder.IsChecknum);
            Assert.Equal(digit, decoder.DecodeEntity.Digit);
            Assert.Equal(customerId, decoder.DecodeEntity.CustomerId);
        }

        private static string VersionSixUrl(string digit)
        {
            string head = "http://www.example.com/?6" + digit;
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(head));
            return head + BitConverter.ToString(hash).Replace("-", "").ToLower().Substring(26);
        }

        private static string ChangeLastCharacter(string url)
        {
            // Always yields a different last character: a final '0' becomes '1' and anything else
            // becomes '0', so "ab0" gives "ab1" and "abc" gives "ab0".
            return url.Substring(0, url.Length - 1) + (url.EndsWith("0") ? "1" : "0");
        }

        [Fact]
        public void StandardRuleUrlRoundTrip()
        {
            // Encoder built from the entity alone, with no Navigate given.
            string url = CodeManager.CreateEncoder(new EncodeEntity { Digit = Digit, CustomerId = "1234" }).Data();

            Assert.StartsWith("http://maker.example/p?q=0", url);
            // The digit string must not appear as plain text in the URL.
            Assert.DoesNotContain(Digit, url);
            AssertDecoded(CodeManager.CreateGetDecoder(url), Digit, "1234");
        }

        [Fact]
        public void StandardRuleParameterDecodes()
        {
            string url = Encode(string.Empty, "1234");
            // Adding 2 skips "q=", leaving just the value that the parameter decoders take.
            string parameter = url.Substring(url.IndexOf("q=") + 2);

            AssertDecoded(CodeManager.CreateDecoderByParameter(parameter), Digit, "1234");
            // Both parameter entry points are expected to give the same result.
            AssertDecoded(CodeManager.CreateDecoderParameter(parameter), Digit, "1234");
        }

        [Fact]
        public void StandardRuleSetValueAndCcodeReachTheUrl()
        {
            Navigate navigate = Navigate.DefaultNavigate();
            navigate.Ccode = "c88";
            CodeEncoder encoder = CodeManager.CreateEncoderAll(navigate, Header.DefaultHeader(), new EncodeEntity { Digit = Digit, CustomerId = "1234" });
            // The test expects the second argument to come back as ProduceBatchNo, and Ccode to
            // end the URL as "&c=c88".
            encoder.SetValue("9", "b2026");
            string url = encoder.Data();

            CodeDecoder decoder = CodeManager.CreateDecoder(url);

            Assert.EndsWith("&c=c88", url);
            AssertDecoded(decoder, Digit, "1234");
            Assert.Equal("b2026", decoder.DecodeEntity.ProduceBatchNo);
            Assert.Equal("c88", decoder.Navigate.Ccode);
        }

        [Fact]
        public void StandardRuleRejectsChangedCheckPart()
        {
            string url = Encode(string.Empty, "1234");
            string changed = ChangeLastCharacter(url);

            IDecoderAble decoder = CodeManager.CreateGetDecoder(changed);

            Assert.False(decoder.Success);
            Assert.False(decoder.IsChecknum);
            // Exact message expected for a failed check.
            Assert.Equal("安全错误：校验没有通过", decoder.ErrorMsg);
        }

        [Fact]
        public void StandardRuleKeepsCapitalsOfProductNo()
        {
            string url = CodeManager.CreateEncoder(new EncodeEntity { Digit = Digit, CustomerId = "1234", ProductNo = "AbC9" }).Data();

            IDecoderAble decoder = CodeManager.CreateGetDecoder(url);

            AssertDecoded(decoder, Digit, "1234");
            Assert.Equal("AbC9", decoder.DecodeEntity.ProductNo);
        }

        /// <summary>
        /// Covers leading zeros ("00123") and a short id ("12"), which must come back unchanged
        /// rather than padded or trimmed.
        /// </summary>
        [Theory]
        [InlineData("1234")]
        [InlineData("00123")]
        [InlineData("12")]
        public void VersionOneRoundTripRestoresCustomerId(string customerId)
        {
            string url = Encode("1", customerId);

            IDecoderAble decoder = CodeManager.CreateGetDecoder(url);

            Assert.StartsWith("http://maker.example/?1", url);
            // Version one URLs in query form are expected to get this decoder.
            Assert.IsType<CodeDecodeVerZeroAndOne>(decoder);
            AssertDecoded(decoder, Digit, customerId);
        }

        [Fact]
        public void VersionZeroOnExceptionDomainGivesItsCustomer()
        {
            // On this domain the decoded customer is expected to be "100005", not the "1234" that
            // was encoded.
            IDecoderAble decoder = CodeManager.CreateGetDecoder(Encode("0", "1234", "ac.maker.example"));

            AssertDecoded(decoder, Digit, "100005");
        }

        [Fact]
        public void VersionTwoRoundTrip()
        {
            string url = Encode("2", "123456");

            IDecoderAble decoder = CodeManager.CreateGetDecoder(url);

            Assert.IsType<CodeDecodeVerTwo>(decoder);
            AssertDecoded(decoder, Digit, "123456");
        }

        /// <summary>
        /// Version one rejects a 6-character id; version two rejects both 5 and 2 characters.
        /// </summary>
        [Theory]
        [InlineData("1", "123456", "客户编号错误：此版本的客户编号不能超过5位！")]
        [InlineData("2", "12345", "客户编号错误：此版本的客户编号必须为6位！")]
        [InlineData("2", "12", "客户编号错误：此版本的客户编号必须为6位！")]
        public void SimplifiedVersionsRejectCustomerIdLength(string versionNo, string customerId, string message)
        {
            IEncoderAble encoder = NewEncoder(versionNo, customerId);
            encoder.Data();

            Assert.False(encoder.Success);
            Assert.Equal(message, encoder.ErrorMsg);
        }

        [Fact]
        public void SimplifiedEncodersTakeSetValue()
        {
            // The casts throw InvalidCastException if either version gives another encoder type,
            // so they also check the type.
            CodeEncoderSimplify versionOne = (CodeEncoderSimplify)NewEncoder("1", "1234");
            CodeEncoderVerTwo versionTwo = (CodeEncoderVerTwo)NewEncoder("2", "123456");
            versionOne.SetValue("9", "b2026");
            versionTwo.SetValue("9", "b2026");

            AssertDecoded(CodeManager.CreateGetDecoder(versionOne.Data()), Digit, "1234");
            AssertDecoded(CodeManager.CreateGetDecoder(versionTwo.Data()), Digit, "123456");
        }

        [Fact]
        public void VersionSixUrlDecodesAndChecksItsHash()
        {
            string url = VersionSixUrl("12345678");
            string changed = ChangeLastCharacter(url);

            IDecoderAble decoder = CodeManager.CreateGetDecoder(url);
            IDecoderAble changedDecoder = CodeManager.CreateGetDecoder(changed);

            Assert.IsType<CodeDecodeVerSix>(decoder);
            Assert.True(decoder.Success, decoder.ErrorMsg);
            Assert.True(decoder.IsChecknum);
            Assert.Equal("12345678", decoder.DecodeEntity.Digit);
            // A forged URL with a matching hash decodes, while changing its last hash character
            // must make both flags false.
            Assert.False(changedDecoder.Success);
            Assert.False(changedDecoder.IsChecknum);
        }

        [Fact]
        public void PathStyleUrlAndParameterDecode()
        {
            string code = Encode("1", "1234");
            // Adding 3 skips "/?1"; with code "abcdefghij", the parameter becomes "1abcde/fghij",
            // with the last five characters moved after a slash.
            code = code.Substring(code.IndexOf("/?1") + 3);
            string parameter = "1" + code.Substring(0, code.Length - 5) + "/" + code.Substring(code.Length - 5);

            IDecoderAble byUrl = CodeManager.CreateGetDecoder("http://www.example.com/" + parameter);
            IDecoderAble byParameter = CodeManager.CreateDecoderByParameter(parameter);

            // This path form is expected to reach CodeDecodeSimplify, while the query form tested
            // above reaches CodeDecodeVerZeroAndOne.
            Assert.IsType<CodeDecodeSimplify>(byUrl);
            AssertDecoded(byUrl, Digit, "1234");
            Assert.Equal("www.example.com", byUrl.Navigate.Domain);
            Assert.IsType<CodeDecodeSimplify>(byParameter);
            AssertDecoded(byParameter, Digit, "1234");
        }

        [Fact]
        public void ParameterDecodeReportsFailure()
        {
            string code = Encode("1", "1234");
            // Here code is the whole URL, so its last five characters follow "112345" rather than
            // the encoded part, which the test expects to fail the check.
            string parameter = "1" + "12345" + "/" + code.Substring(code.Length - 5);

            IDecoderAble notACode = CodeManager.CreateDecoderByParameter("abc");
            IDecoderAble wrongSecurity = CodeManager.CreateDecoderByParameter(parameter);
            IDecoderAble versionOne = CodeManager.CreateGetDecoder(code);
            IDecoderAble versionTwo = CodeManager.CreateGetDecoder(Encode("2", "123456"));
            // ParameterDecode on decoders built from full URLs is expected to end with Success
            // false for both versions.
            versionOne.ParameterDecode();
            versionTwo.ParameterDecode();

            Assert.False(notACode.Success);
            Assert.Equal("url路径不正确！", notACode.ErrorMsg);
            Assert.False(wrongSecurity.Success);
            Assert.False(wrongSecurity.IsChecknum);
            Assert.Equal("校验失败，url非法！", wrongSecurity.ErrorMsg);
            Assert.False(versionOne.Success);
            Assert.False(versionTwo.Success);
            // An empty URL yields no decoder at all.
            Assert.Null(CodeManager.CreateGetDecoder(""));
        }

        [Fact]
        public void UrlHelperReadsTheParts()
        {
            const string url = "http://www.example.com:8080/p?q=1";

            Assert.Equal("http", UrlHelper.GetProtocol(url));
            Assert.Equal("www.example.com", UrlHelper.GetHostName(url));
            // The port is dropped from the host name in both the path form and the query form.
            Assert.Equal("www.example.com", UrlHelper.GetHostName("http://www.example.com:8080/?1abc"));
            Assert.Equal("8080", UrlHelper.GetPort(url));
            // GetPath drops the leading slash, while GetPathContent keeps the separator it was
            // given.
            Assert.Equal("p?q=1", UrlHelper.GetPath(url));
            Assert.Equal("?q=1", UrlHelper.GetPathContent(url, "?"));
            Assert.Equal("127.0.0.1", UrlHelper.GetIp("http://127.0.0.1:8080/p"));
        }
    }
}
