/*
 * One content entry. KeyEquals uses string equality, which is ordinal and case-sensitive, so the
 * keys "a" and "A" are different.
 */
namespace DRANENEX.Code2D
{
    internal class KeyValue
    {
        private string key;
        private string value;
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                this.key = value;
            }
        }
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
        public bool KeyEquals(string key)
        {
            if (this.key == key) return true;
            return false;
        }
    }
}
