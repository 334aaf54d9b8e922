/*
 * Read-only view of the decoded content fields, filled from a Content list by single-character
 * keys 1 to 9 and then a and b. Values come from Content.GetValue, so an absent key reads as an
 * empty string. The parameterless constructor leaves every field at Entity's null default.
 */
namespace DRANENEX.Code2D
{
    public class DecodeEntity : Entity
    {
        public string Digit
        {
            get
            {
                return digit;
            }
        }

        public string CustomerId
        {
            get
            {
                return customerId;
            }
        }

        public string DigitType
        {
            get
            {
                return digitType;
            }
        }

        public string ProductNo
        {
            get
            {
                return productNo;
            }
        }

        public string BoxType
        {
            get
            {
                return boxType;
            }
        }

        public string BoxMax
        {
            get
            {
                return boxMax;
            }
        }

        public string BoxCurrent
        {
            get
            {
                return boxCurrent;
            }
        }

        public string ProduceBatchNo
        {
            get
            {
                return produceBatchNo;
            }
        }
        public string ProduceLineNo
        {
            get
            {
                return produceLineNo;
            }
        }

        public string ProduceDate
        {
            get
            {
                return produceDate;
            }
        }

        public string ProduceFactoryNo
        {
            get
            {
                return this.produceFactoryNo;
            }
        }
        /// <summary>
        /// Key 8 maps to the line number and key 9 to the batch number, the same keys
        /// EncodeEntity.GetContent writes, so each encoded field reads back under the same
        /// property.
        /// </summary>
        internal DecodeEntity(Content content)
        {
            this.digit = content.GetValue("1");
            this.customerId = content.GetValue("2");
            this.digitType = content.GetValue("3");
            this.productNo = content.GetValue("4");
            this.boxType = content.GetValue("5");
            this.boxMax = content.GetValue("6");
            this.boxCurrent = content.GetValue("7");
            this.produceLineNo = content.GetValue("8");
            this.produceBatchNo = content.GetValue("9");
            this.produceDate = content.GetValue("a");
            this.produceFactoryNo = content.GetValue("b");
        }

        internal DecodeEntity()
        {

        }
    }
}
