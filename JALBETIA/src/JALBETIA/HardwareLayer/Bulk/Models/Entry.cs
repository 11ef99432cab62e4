/*
 * Models one function entry of an event list and converts it to and from a binary stream of 16-bit
 * values. Each entry holds a function number, a parameter list and an array of event list numbers.
 * Load reads the function word and skips a size word. It then looks up the function in a shared
 * DataSet, built from two embedded XML resources, to learn how many parameters of which types and
 * how many event numbers follow. Save writes the function word, a size word it fills in
 * afterwards, the parameters, and then the event numbers without a count.
 */
using JALBETIA.HardwareLayer.Bulk.Compile;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace JALBETIA.HardwareLayer.Bulk.Models
{
    /// <summary>
    /// Repräsentiert einen konkreten Auslöser in der Steuerzentrale.
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// The numbers are the function codes written to the stream. After each explicit value the
        /// numbering goes on by one, so SM_RWA_NOTAUF is 4 and DM_E_KEY_B is 43. The later names
        /// reuse existing numbers, so comparing by enum value treats SHEV_OPEN and DM_LUEFTUNG as
        /// the same function, and turning a number back into a name may give either one.
        /// </summary>
        public enum Functions
        {
            IOM_EVENT,
            DM_RESET_ALARMSTATE,
            DM_E_LUEFTUNG = 3,
            SM_RWA_NOTAUF,
            DM_LUEFTUNG,
            SM_E_STOERUNG,
            CSM_MELDELINE_RESET,
            CSM_MELDERELAIS,
            SM_STOERUNG,
            DM_E_STOERUNG,
            DM_RWA_NOTAUF,
            DM_RWA_NOTZU,
            DM_SET_PRIO,
            DM_STOERUNG,
            TMR_EVENT,
            SET_TMR,
            SIG_SWITCHREL,
            SM_E_ANALOG,
            SM_E_LUEFTUNG,
            PM_E_STOERUNG,
            PM_POWERGOOD,
            PM_MAINSFAIL,
            PM_BATFAIL,
            PM_POWERFAIL,
            WM_E_TASTEN,
            WM_E_ANALOG,
            SM_SWITCH_LED,
            CSM_WARTUNG,
            DM_SWITCH_LED = 30,
            CSM_MELDERELAIS_B = 35,
            DM_E_LUEFTUNG_B = 42,
            DM_E_KEY_B,
            DM_E_STOERUNG_ALARM,
            PM_FAULT_MAINS_REMOVE,
            SM_SET_LED_NOT_AUF_ZU,
            BLACKLIST_MODUL = 48,
            DM_E_MKREAD,
            DM_OVERRIDE,
            BM_E_UPDATE = 58,
            IDM_E_LUEFTUNG,
            BM_POSRUECKMELD = 61,
            BM_E_WIND_REGEN,

            // Members named by the compile and decompile code. New functions take free numbers;
            // the other names share the number of the function their lists are read back as.
            DM_E_WIND = 2,
            Reserv_Rezyklieranforderung1 = 29,
            SM_ASDAY = 54,
            IDM_E_STEERUNG = 60,
            sprungstart = IOM_EVENT,
            BM_LDFMUL = DM_E_LUEFTUNG,
            GROUP_DEACTIVATE = DM_E_LUEFTUNG,
            SHEV_OPEN = DM_LUEFTUNG,
            ACTIVATE_VENTILATION_RELAIS_CM = CSM_MELDELINE_RESET,
            SHEV_CLOSE = DM_RWA_NOTZU,
            DM_LOCK = DM_SET_PRIO,
            DM_DELSETLV = DM_SET_PRIO,
            SM_ON = TMR_EVENT,
            DELAYSTART = TMR_EVENT,
            DELAY = SET_TMR,
            BM_LDF = SM_E_LUEFTUNG,
            CSM_ACTION = SM_E_LUEFTUNG,
            CALL_EVENTLIST = SM_E_LUEFTUNG,
            GROUP_ACTIVATE = SM_E_LUEFTUNG,
            SYSTEM_MODULE_STATUS = PM_E_STOERUNG,
            SHEV_VENT = BLACKLIST_MODUL,
            SENDEBEFEHL = BM_E_UPDATE,
            PFAD_START = BM_E_WIND_REGEN
        }
        /// <summary>
        /// Function table shared by all entries and filled once by initEntry; Load reads the
        /// parameter count, the parameter types and the return count from its Funktionen table.
        /// </summary>
        private static DataSet dsInventory;
        private ushort[] mEventLists = new ushort[0];
        private int mFunction = -1;
        private List<Parameter> mParameters = new List<Parameter>();
        public Entry(int function = 0)
        {
            initEntry();
            mFunction = function;
        }
        public Entry(Functions function)
        {
            initEntry();
            mFunction = (int)function;
        }
        /// <summary>
        /// Keeps references to the given list and array, so later changes by the caller also show
        /// up in this entry and in what Save writes.
        /// </summary>
        public Entry(Functions function, List<Parameter> parameters, params ushort[] eventLists)
        {
            initEntry();
            mFunction = (int)function;
            mParameters = parameters;

            mEventLists = eventLists;
        }
        /// <summary>
        /// Builds a new Parameter from each source parameter and copies the event numbers into a
        /// fresh array, so adding or removing items in one entry does not change the other.
        /// </summary>
        public Entry(Entry entry)
        {
            foreach (Parameter p in entry.GetParams())
            {
                mParameters.Add(new Parameter(p));
            }
            mEventLists = new ushort[entry.GetEreignisListe().Length];
            for (int i = 0; i < entry.GetEreignisListe().Length; i++)
            {
                mEventLists[i] = entry.GetEreignisListe()[i];
            }
            mFunction = entry.GetFunktionAsInt();
        }
        public ushort[] GetEreignisListe()
        {
            return mEventLists;
        }
        public Functions GetFunktion()
        {
            return (Functions)mFunction;
        }
        public int GetFunktionAsInt()
        {
            return mFunction;
        }
        /// <summary>
        /// Returns null instead of throwing when i is outside the list; for example GetParam(3) on
        /// an entry with three parameters gives null.
        /// </summary>
        public Parameter GetParam(int i)
        {
            try
            {
                return mParameters[i];
            }
            catch
            {
                return null;
            }
        }
        public List<Parameter> GetParams()
        {
            return mParameters;
        }

        /// <summary>
        /// Expects the stream at the function word. Layout: function (2 bytes), size (2 bytes,
        /// skipped), the parameters listed for this function in the table, then ReturnCount event
        /// numbers of 2 bytes each.
        /// </summary>
        public void Load(Stream str)
        {
            LoadProperties(str);
            str.Position += 2;     // Größe ignorieren
            // For function numbers above 100 the stream stays just after the size word, and the
            // parameters and event list keep their previous contents.
            if (mFunction > 100) return;       // ungültiges Ereignis

            //Für die Function sollen von mir die Parameter ausm XMl geladen werden.
            DataRow[] rows;
            // Needs dsInventory filled, which happens when an Entry is built through a constructor
            // that calls initEntry. If no row matches, the method returns before clearing
            // anything, as in the early return above.
            rows = dsInventory.Tables["Funktionen"].Select("ID = '" + mFunction + "'");
            if (rows.Length == 0)
                return;
            int iParCount = (int)rows[0]["Parameteranzahl"];
            mParameters.Clear();

            for (int i = 0; i < iParCount; i++)
            {
                //Den jeweiligen Parametertype raussuchen
                Parameter p = new Parameter((ParamTypeEnum)rows[0]["ParamType" + i]);
                p.Load(str);
                mParameters.Add(p);
            }

            //Eventliste
            byte[] value = new byte[2];
            // The number of event entries comes from the table, not the stream, because Save
            // writes the event numbers without a count.
            iParCount = (int)rows[0]["ReturnCount"];                                     // Anzahl der Events im array
            mEventLists = new ushort[iParCount];
            for (int i = 0; i < iParCount; i++)
            {
                str.Read(value, 0, value.Length);
                mEventLists[i] = BitConverter.ToUInt16(value, 0);
            }

        }

        /// <summary>
        /// BitConverter uses the machine's byte order, and the result is always in the range 0 to
        /// 65535.
        /// </summary>
        public void LoadProperties(Stream str)
        {
            byte[] value = new byte[2];
            //Funktion
            str.Read(value, 0, value.Length);
            mFunction = BitConverter.ToUInt16(value, 0);
        }
        /// <summary>
        /// Writes the layout Load reads. The size word is first written as zero and then patched
        /// once the parameter bytes are known, so the stream must support seeking.
        /// </summary>
        public void Save(Stream str, MyHashTable hashTable)
        {
            SaveProperties(str);
            long beforesize = str.Position;
            // Platzhalter für die größe
            str.WriteByte(0);
            str.WriteByte(0);
            //Nun die Params Sichern
            foreach (Parameter x in mParameters)
            {
                x.Save(str, hashTable);
            }
            //Größe Berechnen und einspeichern das er die Function versteht
            long afterpos = str.Position;
            str.Position = beforesize;
            // Size counts only the parameter bytes, in 16-bit words; for example, 6 parameter
            // bytes give afterpos - beforesize = 8, then (8 - 2) / 2 = 3.
            byte[] value = BitConverter.GetBytes((ushort)(afterpos - beforesize - 2) / 2);
            str.WriteByte(value[0]);
            str.WriteByte(value[1]);

            str.Position = afterpos;

            //Nun die Eventliste
            for (int i = 0; i < mEventLists.Length; i++)
            {
                value = BitConverter.GetBytes(mEventLists[i]);
                str.WriteByte(value[0]);
                str.WriteByte(value[1]);
            }
        }
        public void SaveProperties(Stream str)
        {
            //Funktion
            byte[] value = BitConverter.GetBytes((ushort)mFunction);
            str.WriteByte(value[0]);
            str.WriteByte(value[1]);
        }
        public void SetEreig(ushort[] p)
        {
            mEventLists = p;
        }
        public void SetFunktion(Functions newFunction)
        {
            mFunction = (int)newFunction;
        }
        public void SetFunktion(int f)
        {
            mFunction = f;
        }
        public void SetParams(List<Parameter> p)
        {
            mParameters = p;
        }
        /// <summary>
        /// Runs only on the first call: the schema resource sets up the DataSet tables, then an
        /// XmlDataDocument bound to the DataSet loads the function data into them.
        /// </summary>
        private void initEntry()
        {
            //Initialisieren von dem DataSet
            if (dsInventory == null)
            {
                dsInventory = new DataSet("FunktionenKonfig");
                StringReader strReader;
                strReader = new StringReader(Program.GetResourceTextFile("FktSchema.xml"));
                dsInventory.ReadXml(strReader);
                XmlDataDocument xmlDoc = new XmlDataDocument(dsInventory);
                strReader = new StringReader(Program.GetResourceTextFile("Funktionen.xml"));
                xmlDoc.Load(strReader);
            }
        }

    }
}
