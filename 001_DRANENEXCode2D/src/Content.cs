/*
 * Ordered key-value store behind both encoding and decoding. SetValue keeps keys unique by
 * removing any existing entry before appending the new one. Keys are compared with
 * KeyValue.KeyEquals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRANENEX.Code2D
{
    internal class Content
    {
        private IList<KeyValue> listKeyValue = new List<KeyValue>();

        /// <summary>
        /// Exposes the live list, which lets CodeEncoder rewrite values in place.
        /// </summary>
        internal IList<KeyValue> GetKeyValue
        {
            get
            {
                return listKeyValue;
            }
        }

        internal bool Remove(string key)
        {
            bool result = false;
            foreach (KeyValue obj in listKeyValue)
            {
                if (obj.KeyEquals(key))
                {
                    result = listKeyValue.Remove(obj);
                    // Leaving the loop right after the removal keeps the enumerator from moving
                    // over the changed list.
                    break;
                }
            }
            return result;
        }

        internal void Clear()
        {
            listKeyValue.Clear();
        }

        internal bool Contains(string key)
        {
            bool result = false;
            foreach (KeyValue obj in listKeyValue)
            {
                if (obj.KeyEquals(key))
                {
                    result = listKeyValue.Contains(obj);
                    break;
                }
            }
            return result;
        }

        internal int Count()
        {
            return listKeyValue.Count;
        }

        /// <summary>
        /// Returns an empty string for a missing key, which callers cannot tell apart from a stored
        /// empty value.
        /// </summary>
        internal string GetValue(string key)
        {
            string value = string.Empty;
            foreach (KeyValue obj in listKeyValue)
            {
                if (obj.KeyEquals(key))
                {
                    value = obj.Value;
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// A key that is set again moves to the end, which changes the order in which CodeEncoder
        /// writes the segments.
        /// </summary>
        internal void SetValue(string key, string value)
        {
            foreach (KeyValue obj in listKeyValue)
            {
                if (obj.KeyEquals(key))
                {
                    listKeyValue.Remove(obj);
                    break;
                }
            }
            KeyValue keyvalue = new KeyValue();
            keyvalue.Key = key;
            keyvalue.Value = value;
            listKeyValue.Add(keyvalue);
        }
    }
}
