/*
 * LogPropertyDictionary is the plain generic dictionary callers fill for new events.
 * DictionaryContainer presents a log4net event's non-generic property dictionary through the same
 * interface, converting each entry as it is read. Reads and writes through the container go
 * straight to the wrapped dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Torritix.Asimov.Logger
{
    public sealed class LogPropertyDictionary : Dictionary<string, object>, ILogPropertyDictionary
    {
    }

    /// <summary>
    /// Keys are taken to be strings: enumeration casts each key, so a non-string key throws
    /// InvalidCastException.
    /// </summary>
    internal sealed class DictionaryContainer : ILogPropertyDictionary
    {
        private readonly IDictionary _Dictionary;

        public DictionaryContainer(IDictionary dictionary)
        {
            _Dictionary = dictionary;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _Dictionary.Cast<DictionaryEntry>().Select(entry => new KeyValuePair<string, object>((string)entry.Key, entry.Value)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, object> item)
        {
            _Dictionary.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _Dictionary.Clear();
        }

        /// <summary>
        /// object.Equals handles nulls, so a key stored with null matches an item whose value is
        /// null.
        /// </summary>
        public bool Contains(KeyValuePair<string, object> item)
        {
            return Equals(_Dictionary[item.Key], item.Value);
        }

        /// <summary>
        /// No bounds check is made; the array needs room for Count entries from arrayIndex onward,
        /// or the array indexer throws.
        /// </summary>
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            if (Equals(_Dictionary[item.Key], item.Value))
            {
                _Dictionary.Remove(item.Key);
                return true;
            }
            return false;
        }

        public bool ContainsKey(string key)
        {
            return _Dictionary.Contains(key);
        }

        public void Add(string key, object value)
        {
            _Dictionary.Add(key, value);
        }

        public bool Remove(string key)
        {
            _Dictionary.Remove(key);
            return true;
        }

        /// <summary>
        /// Success is judged from the value, so a key stored with null reports false.
        /// </summary>
        public bool TryGetValue(string key, out object value)
        {
            value = _Dictionary[key];
            return value != null;
        }

        public object this[string key]
        {
            get
            {
                return _Dictionary[key];
            }
            set
            {
                _Dictionary[key] = value;
            }
        }

        public int Count
        {
            get
            {
                return _Dictionary.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _Dictionary.IsReadOnly;
            }
        }

        /// <summary>
        /// Keys and Values return copies, so changes to them do not reach the dictionary.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                return _Dictionary.Keys.Cast<string>().ToList();
            }
        }

        public ICollection<object> Values
        {
            get
            {
                return _Dictionary.Values.Cast<object>().ToList();
            }
        }
    }
}
