/*
 * Keeps a Hashtable in which ushort[] keys are matched by their contents instead of by array
 * reference. Contains, ContainsKey and GetU16ListPosition scan every entry and compare ushort[]
 * keys element by element, while keys of other types use the normal hashtable lookup. Empty
 * ushort[] keys are dropped on Add and never match.
 */
using System;
using System.Collections;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    public class MyHashTable : System.Collections.Hashtable
    {
        public MyHashTable() : base()
        { }

        /// <summary>
        /// Empty ushort[] keys are discarded without an error. base.Add checks for duplicates by
        /// array reference, so two different arrays with equal contents can both be stored.
        /// </summary>
        public override void Add(object key, object value)
        {
            if ((key.GetType() == typeof(ushort[]))&&(((ushort[])key).Length==0))
            {
                return;
            }
            base.Add(key, value);
        }

        /// <summary>
        /// The base table hashes arrays by reference, so a ushort[] key is found by a linear scan
        /// that compares contents.
        /// </summary>
        public override bool Contains(object key)
        {
            if (key.GetType() == typeof(ushort[]))
            {
                foreach (DictionaryEntry item in this)
                {
                    if (item.Key.GetType() == typeof(ushort[]))
                    {
                        if (listsAreTheSame((ushort[])item.Key, (ushort[])key))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            
            return base.Contains(key);
        }

        public override bool ContainsKey(object key)
        {
            return Contains(key);
        }

        /// <summary>
        /// Returns the value of the first ushort[] key with equal contents, unboxed as long, so
        /// values stored under such keys must be boxed longs. Returns -1 when nothing matches.
        /// </summary>
        public long GetU16ListPosition(ushort[] val)
        {
            foreach (DictionaryEntry item in this)
            {
                if (item.Key.GetType() == typeof(ushort[]))
                {
                    if (listsAreTheSame((ushort[])item.Key, val))
                    {
                        return (long)item.Value;
                    }
                }
            }
            return -1;
        }

        private bool listsAreTheSame(ushort[] key1, ushort[] key2)
        {
            if (key1.Length != key2.Length)
            {
                return false;
            }

            // Two empty arrays count as different, which agrees with Add refusing empty keys.
            if (key1.Length == 0)
            {
                return false;
            }
            
            for (int i=0;i<key1.Length;i++)
            {
                if (key1[i] != key2[i])
                {
                    return false;
                }
            }
            return true;

        }
    }
}
