using DRANENEX.Code2D;
using Xunit;

namespace DRANENEX.Tests
{
    public class Code2DTests
    {
        [Fact]
        public void StandardRuleUrlRoundTrip()
        {
            EncodeEntity entity = new EncodeEntity { Digit = "12345678901", CustomerId = "1234" };
            string url = CodeManager.CreateEncoder(entity).Data();

            IDecoderAble decoder = CodeManager.CreateGetDecoder(url);

            Assert.StartsWith("http://maker.example/p?q=0", url);
            Assert.DoesNotContain("12345678901", url);
            Assert.True(decoder.Success, decoder.ErrorMsg);
            Assert.True(decoder.IsChecknum);
            Assert.Equal("12345678901", decoder.DecodeEntity.Digit);
            Assert.Equal("1234", decoder.DecodeEntity.CustomerId);
        }
    }
}
