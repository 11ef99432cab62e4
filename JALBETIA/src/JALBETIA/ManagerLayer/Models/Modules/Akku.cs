/*
 * Represents a battery type by its name and three charge settings, and loads the list of known
 * types once from embedded XML resources into a static cache. getAllAkkus reads the schema and
 * then the data through a DataSet bound to an XmlDataDocument, turns each Akku row into an object
 * and keeps the array for later calls. getAkku searches that array by the three settings. Equality
 * and hashing use only the three settings and never the name.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Modules
{
    [Serializable]
    public class Akku :IComparable
    {
        // holds all akkus
        private static System.Data.DataSet dsInventory = null;
        /// <summary>
        /// Cache returned by getAllAkkus; once set, it is not rebuilt, so every later call in the
        /// process gets the same array.
        /// </summary>
        private static Akku[] mAkkus = null;

        // name of the akku
        private string name = "";
            
        // Parameter for ccc-settings
        private int dauer,laderegler_konstantstrom1,laderegler_konstantstrom2;

        // constructors
        public Akku(string Name, int lrkst1, int lrkst2, int Dauer)
        {
            this.name = Name;
            this.laderegler_konstantstrom1 = lrkst1;
            this.laderegler_konstantstrom2 = lrkst2;
            this.dauer = Dauer;            
        }    

        /// <summary>
        /// Leaves the name at its field default, so only the three settings are set.
        /// </summary>
        public Akku(int lrkst1, int lrkst2, int Dauer)
        {
            this.laderegler_konstantstrom1 = lrkst1;
            this.laderegler_konstantstrom2 = lrkst2;
            this.dauer = Dauer;
        }    

        // get Methods
        public int GetDauer()
        {
            return dauer;
        }

        public int GetLR1KonstSt()
        {
            return laderegler_konstantstrom1;
        }

        public int GetLR2KonstSt()
        {
            return laderegler_konstantstrom2;
        }

        // operators    
        public static bool operator == (Akku akku1, Akku akku2)
        {
            // The reference check first also covers the case where both are null; the name is not
            // compared, so entries with different names but equal settings are equal.
            if (object.ReferenceEquals(akku1, akku2)) return true;
            if (object.ReferenceEquals(akku1, null) || object.ReferenceEquals(akku2, null)) return false;
            if (akku1.GetLR1KonstSt() != akku2.GetLR1KonstSt() ) return false;
            if (akku1.GetLR2KonstSt() != akku2.GetLR2KonstSt()) return false;
            if (akku1.GetDauer() != akku2.GetDauer()) return false;
            return true;
        }

        public static bool operator != (Akku akku1, Akku akku2)
        {
            // Mirrors == step by step, so a != b is always the negation of a == b.
            if (object.ReferenceEquals(akku1, akku2)) return false;
            if (object.ReferenceEquals(akku1, null) || object.ReferenceEquals(akku2, null)) return true;
            if (akku1.GetLR1KonstSt()!=akku2.GetLR1KonstSt()) return true;
            if (akku1.GetLR2KonstSt() != akku2.GetLR2KonstSt()) return true;
            if (akku1.GetDauer() != akku2.GetDauer()) return true;            
            return false;
        }
      
        int IComparable.CompareTo(object obj)
        {
            // The cast throws InvalidCastException when obj is not an Akku.
            Akku comp = (Akku)obj;

            if (this.laderegler_konstantstrom1 != comp.GetLR1KonstSt()) return -1 ;
            if (this.laderegler_konstantstrom2 != comp.GetLR2KonstSt()) return -1 ;
            if (this.dauer != comp.GetDauer()) return -1;
            return 0;
        }

        // overrides
        public override int GetHashCode()
        {
            // The second setting is shifted by 10 bits and the duration by 20 before the XOR, so
            // they land in different bit ranges; e.g. settings 1, 1 and 1 give 1 ^ 1024 ^ 1048576
            // = 1049601. It uses the same three fields as ==, so equal objects hash alike.
            return this.laderegler_konstantstrom1 ^ (this.laderegler_konstantstrom2 << 10) ^ (this.dauer << 20);
        }
        
        public override bool Equals(object other)
        {
            // Any non-Akku, null included, is unequal; otherwise the == operator decides.
            if (!( other is Akku) ) return false;
            return this == (Akku)other;
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Returns the cached entry with exactly these three settings. When none matches it falls
        /// back to the first entry, and returns null only when the list is empty. getAllAkkus runs
        /// first, so mAkkus is set before its Length is read.
        /// </summary>
        public static Akku getAkku(int lrkst1,int lrkst2,int Dauer)
        {
            foreach (Akku akku in getAllAkkus())
            {
                if (akku.laderegler_konstantstrom1 == lrkst1 && akku.laderegler_konstantstrom2 == lrkst2 && akku.dauer == Dauer) return akku;
            }

            if (mAkkus.Length > 0) return mAkkus[0];
            else return null;

        }

        public static Akku[] getAllAkkus()
        {

            // if we have already read the file return the list
            if (mAkkus != null) return mAkkus;

            if ( dsInventory == null)
            {
                dsInventory = new DataSet("Akkus");
                try
                {                    
                    // The schema goes in first through ReadXml, so the DataSet has its Akku table
                    // and column types; loading Akku.xml through the XmlDataDocument bound to it
                    // then fills the rows.
                    StringReader textReader = new StringReader(Program.GetResourceTextFile("AkkuSchema.xml"));
                    
                    dsInventory.ReadXml(textReader);

                    XmlDataDocument doc = new XmlDataDocument(dsInventory);

                    textReader = new StringReader(Program.GetResourceTextFile("Akku.xml"));

                    doc.Load(textReader);
                    
                }
                catch (Exception e)
                {
                    // Any exception while reading either resource leaves a single built-in entry
                    // as the cached list, so callers still get one Akku.
                    Console.WriteLine("Can not find file AkkuSchema.xml   " + e.ToString());
                    mAkkus = new Akku[] { new Akku("10 Ah", 1000, 700, 960) };
                    return mAkkus;
                }
                                    

            }

            Akku[] ppList = new Akku[dsInventory.Tables["Akku"].Rows.Count];
            int i = 0;

            foreach (DataRow row in dsInventory.Tables["Akku"].Rows)
            {
                // The casts require AkkuName to hold a string and the other three columns to hold
                // int; a DBNull there throws, and since this runs outside the try block the error
                // reaches the caller.
                ppList[i] = new Akku((string)row["AkkuName"], (int)row["Laderegler_Konstantstrom1"], (int)row["Laderegler_Konstantstrom2"], (int)row["DauerMin"]);
                i++;
            }

            mAkkus = ppList;

            return mAkkus;
        }
      }
    }
