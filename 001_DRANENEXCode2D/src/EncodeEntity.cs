/*
 * Settable content fields that callers fill before encoding. GetContent turns them into the keyed
 * Content list the encoders write, using single-character keys 1 to 9 followed by a and b. Only
 * fields that are not null are included.
 */
namespace DRANENEX.Code2D
{
    public class EncodeEntity : Entity
    {
        public string Digit
        {
            get
            {
                return digit;
            }
            set
            {
                digit = value;
            }
        }

        public string CustomerId
        {
            get
            {
                return customerId;
            }
            set
            {
                customerId = value;
            }
        }

        public string DigitType
        {
            get
            {
                return digitType;
            }
            set
            {
                digitType = value;
            }
        }

        public string ProductNo
        {
            get
            {
                return productNo;
            }
            set
            {
                productNo = value;
            }
        }

        public string BoxType
        {
            get
            {
                return boxType;
            }
            set
            {
                boxType = value;
            }
        }

        public string BoxMax
        {
            get
            {
                return boxMax;
            }
            set
            {
                boxMax = value;
            }
        }

        public string BoxCurrent
        {
            get
            {
                return boxCurrent;
            }
            set
            {
                boxCurrent = value;
            }
        }

        public string ProduceBatchNo
        {
            get
            {
                return produceBatchNo;
            }
            set
            {
                produceBatchNo = value;
            }
        }
        /// <summary>
        /// Written under key 8, while ProduceBatchNo above is written under key 9.
        /// </summary>
        public string ProduceLineNo
        {
            get
            {
                return produceLineNo;
            }
            set
            {
                produceLineNo = value;
            }
        }

        public string ProduceDate
        {
            get
            {
                return produceDate;
            }
            set
            {
                produceDate = value;
            }
        }

        public string ProduceFactoryNo
        {
            get
            {
                return this.produceFactoryNo;
            }
            set
            {
                produceFactoryNo = value;
            }
        }

        /// <summary>
        /// Entries are added in the fixed order 1 to 9, then a and b, which is the order
        /// CodeEncoder writes them in. Example: Digit "abc" and ProductNo "p9", with every other
        /// field null, give the entries 1=abc and 4=p9, encoded as "1abc!4p9". An empty string is
        /// still added and produces a segment holding only its key.
        /// </summary>
        internal Content GetContent()
        {
            // A new Content is built on each call, so changing properties later does not affect
            // content already handed to an encoder.
            Content content = new Content();
            if (digit != null) content.SetValue("1", digit);
            if (customerId != null) content.SetValue("2", customerId);
            if (digitType != null) content.SetValue("3", digitType);
            if (productNo != null) content.SetValue("4", productNo);
            if (boxType != null) content.SetValue("5", boxType);
            if (boxMax != null) content.SetValue("6", boxMax);
            if (boxCurrent != null) content.SetValue("7", boxCurrent);
            if (this.produceLineNo != null) content.SetValue("8", this.produceLineNo);
            if (this.produceBatchNo != null) content.SetValue("9", this.produceBatchNo);
            if (this.produceDate != null) content.SetValue("a", this.produceDate);
            if (this.produceFactoryNo != null) content.SetValue("b", this.produceFactoryNo);
            
            return content;
        }
    }
}
