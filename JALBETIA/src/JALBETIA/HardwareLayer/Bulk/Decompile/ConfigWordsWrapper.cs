/*
 * Pairs ten configuration bytes with a per-byte list of the options stored in each byte, so
 * options can be read or set by name through their bit masks in optionAdresses. The constructor
 * keeps the caller's array, and words and setValue work on that same array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    class ConfigWordsWrapper
    {
        private List<List<Models.Adresses.Options>> mReference;
        private byte[] mWords;

        public ConfigWordsWrapper(byte[] words, List<List<Models.Adresses.Options>> reference)
        {
            this.mWords = words;
            this.mReference = reference;
        }

        public byte[] words
        {
            get
            {
                return this.mWords;
            }
        }

        /// <summary>
        /// Masks the first byte whose list contains the option, and returns 0 if no byte lists it.
        /// </summary>
        public byte getValue(Models.Adresses.Options adress)
        {
            for (int i = 0; i < 10; i++)
            {
                if (this.mReference[i].Contains(adress))
                {
                    return (byte)(words[i] & Models.Adresses.optionAdresses[adress]);
                }
            }
            return 0;
        }

        public void setValue(Models.Adresses.Options adress)
        {
            for (int i = 0; i < 10; i++)
            {
                if (this.mReference[i].Contains(adress))
                {
                    this.mWords[i] = (byte)(words[i] | Models.Adresses.optionAdresses[adress]);
                }
            }
        }
    }
}
