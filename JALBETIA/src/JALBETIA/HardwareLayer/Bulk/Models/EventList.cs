/*
 * Holds one numbered list of Entry objects and reads and writes it in the same binary layout that
 * Entry uses. Lookup helpers find entries by position or by function number, either the first
 * match or the nth. Load reads the index, skips a size word, reads an entry count and then that
 * many entries through Entry.Load. Save writes the index, a size placeholder, the count and each
 * entry through Entry.Save, then patches the size.
 */
using JALBETIA.HardwareLayer.Bulk.Compile;
using System;
using System.Collections.Generic;
using System.IO;

namespace JALBETIA.HardwareLayer.Bulk.Models
{
    /// <summary>
    /// Abbild der Liste in der Hardware. Liste y, die Events zugeordnet ist.... 
    /// </summary>
    public class EventList
    {
        /// <summary>
        /// Written as an unsigned 16-bit value, so only values from 0 to 65535 survive a Save and
        /// Load round trip.
        /// </summary>
        private int Index;
        private List<Entry> mEntries = new List<Entry>();
        public EventList(int i = 0)
        {
            Index = i;
        }
        public Entry addEntry(Entry ev)
        {
            if (ev != null)
            {
                mEntries.Add(ev);
            }
            return ev;
        }
        /// <summary>
        /// Compares enum values, so an alias sharing the number also matches; searching for
        /// SHEV_OPEN also finds DM_LUEFTUNG entries.
        /// </summary>
        public bool ContriansFkt(Entry.Functions function)
        {
            foreach (Entry curEntries in mEntries)
            {
                if (curEntries.GetFunktion() == function)
                {
                    return true;
                }
            }
            return false;
        }

        public Entry Get1stFktEintrag(Entry.Functions function)
        {
            foreach (Entry curEntries in mEntries)
            {
                if (curEntries.GetFunktion() == function)
                {
                    return curEntries;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives null when i is at or past the end: i = Count gives null, and i = Count - 1 gives
        /// the last entry.
        /// </summary>
        public Entry GetEintrag(int i)
        {
            if (i + 1 > mEntries.Count) return null;
            return mEntries[i];
        }
        public List<Entry> getEntries()
        {
            return mEntries;
        }

        public Entry getFirstEntryWithFunction(Entry.Functions function)
        {
            return Get1stFktEintrag(function);
        }
        public string GetID()
        {
            return "" + Index;
        }
        public int GetIndex()
        {
            return Index;
        }
        public string GetName()
        {
            return "Liste " + Index;
        }
        /// <summary>
        /// Compares references, so it finds this exact Entry object and not an equal copy; it
        /// returns -1 if the object is absent.
        /// </summary>
        public int getNrInLine(Entry j)
        {
            for (int i = 0; i < mEntries.Count; i++)
            {
                if (j == mEntries[i]) return i;
            }
            return -1;
        }

        /// <summary>
        /// When no entry has the function, appends a new one with no parameters and an empty event
        /// list.
        /// </summary>
        public Entry getOrCreateFirstFoundEntryByFunction(Entry.Functions function)
        {
            Entry entry = tryGet1stFktEintrag(function);
            if (entry == null)
            {
                entry = new Entry(function);
                addEntry(entry);
            }
            return entry;
        }
        /// <summary>
        /// many counts from 1: many = 2 skips the first matching entry and returns the second. For
        /// many of 0 or less the counter never reaches zero, so the result is null.
        /// </summary>
        public Entry GetXndFktEintrag(int many, int fktid)
        {
            many--;
            foreach (Entry e in mEntries)
            {
                if (e.GetFunktionAsInt() == fktid)
                {
                    if (many == 0)
                    {
                        return e;
                    }
                    many--;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the read entries to any already in the list; call resetEntries first to replace
        /// them.
        /// </summary>
        public void Load(Stream str)
        {
            LoadProperties(str);
            str.Position += 2;     // Größe ignorieren

            byte[] value = new byte[2];
            str.Read(value, 0, value.Length);
            int iCount = BitConverter.ToUInt16(value, 0);                                     // Anzahl der Events im array
            for (int i = 0; i < iCount; i++)
            {
                // Entry(0) runs initEntry, so the function table is loaded before Entry.Load needs
                // it.
                Entry newTempEvent = new Entry(0);
                newTempEvent.Load(str);
                mEntries.Add(newTempEvent);
            }

        }
        public void LoadProperties(Stream str)
        {
            byte[] value = new byte[2];
            //Index
            str.Read(value, 0, value.Length);
            Index = BitConverter.ToUInt16(value, 0);
        }
        public void RemoveEintrag(Entry i)
        {
            mEntries.Remove(i);
        }
        public void RemoveEintragAt(int i)
        {
            mEntries.RemoveAt(i);
        }
        /// <summary>
        /// Replaces the list instead of clearing it, so a list obtained earlier from getEntries
        /// keeps the old entries.
        /// </summary>
        public void resetEntries()
        {
            mEntries = new List<Entry>();
        }
        public void Save(Stream str, MyHashTable hashTable)
        {
            SaveProperties(str);
            long beforesize = str.Position;
            // Platzhalterfür die größe
            str.WriteByte(0);
            str.WriteByte(0);
            //Events selber ablegen
            byte[] value = BitConverter.GetBytes((ushort)mEntries.Count);
            str.WriteByte(value[0]);
            str.WriteByte(value[1]);
            foreach (Entry activeEv in mEntries)
            {
                activeEv.Save(str, hashTable);
            }
            //Größe Berechnen und einspeichern das er die Function versteht
            long afterpos = str.Position;
            str.Position = beforesize;
            // Size covers the count word and all entry bytes, in 16-bit words; with one 12-byte
            // entry, afterpos - beforesize = 16, so (16 - 2) / 2 = 7.
            value = BitConverter.GetBytes((ushort)(afterpos - beforesize - 2) / 2);
            str.WriteByte(value[0]);
            str.WriteByte(value[1]);
            str.Position = afterpos;
        }

        public void SaveProperties(Stream str)
        {
            //Index
            byte[] value = BitConverter.GetBytes((ushort)Index);
            str.WriteByte(value[0]);
            str.WriteByte(value[1]);
        }

        public void SetEintrag(int i, Entry ev)
        {
            mEntries[i] = ev;
        }

        public void SetIndex(int i)
        {
            Index = i;
        }

        public Entry tryGet1stFktEintrag(Entry.Functions fktid)
        {
            return Get1stFktEintrag(fktid);
        }



    }
}
