using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JALBETIA.HardwareLayer.Bulk.Models;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIALIB.Konfig;
using System.Collections.Generic;
using System.Drawing;
using JALBETIA.ManagerLayer.Controllers.EventGroups;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
    /// <summary>
    /// Holds no state; its methods share data only through their ref parameters and the streams
    /// passed in.
    /// </summary>
    public static class BulkDecompiler
    {

        /// <summary>
        /// Skips the additional-data section without consuming it: reads the UInt32 payload size
        /// stored at akt_konf_pos, advances that offset to the next section and sets the flag. When
        /// fewer than 4 bytes follow the offset, neither ref value changes.
        /// </summary>
        public static void ReadAdditionalData(MemoryStream mem, ref long akt_konf_pos, ref bool AdditionalDataLoaded)
        {
            // aktuelle Ausleseposition im Flashstream zwischenspeichern
            long akt_stream_pos = mem.Position;

            // Only the size field has to fit; the payload is not checked, so akt_konf_pos can end
            // past mem.Length, and a following Read* call then finds too few bytes and leaves its
            // values unchanged.
            if (mem.Length >= (akt_konf_pos + sizeof(uint)))
            {
                // AddtionalDatenSize absolut aus der Bindungsdatei auslesen und diese für das 
                // nachfolgend Einlesen der Konfigurationslisten merken
                mem.Seek(akt_konf_pos, SeekOrigin.Begin);
                byte[] buff = new byte[sizeof(uint)];
                mem.Read(buff, 0, sizeof(uint));
                UInt32 readed = BitConverter.ToUInt32(buff, 0);
                // aktuelle Positon um die gelesenen Anzahl Byte erhöhen
                akt_konf_pos += readed + sizeof(uint) + sizeof(uint);
                AdditionalDataLoaded = true;
            }

            // aktuelle Ausleseposition im Flashstream wieder zurücksetzen
            mem.Seek(akt_stream_pos, SeekOrigin.Begin);
        }

        /// <summary>
        /// Same measuring step for the additional module parameters, whose header is two UInt16
        /// fields as LoadAdditionalModulParams reads them; a size of 40 at offset 200 moves
        /// akt_konf_pos to 244.
        /// </summary>
        public static void ReadAdditionalModulParams(MemoryStream mem, ref long akt_konf_pos, ref bool AdditionalModulParamsLoaded)
        {
            // aktuelle Ausleseposition im Flashstream zwischenspeichern
            long akt_stream_pos = mem.Position;

            if (mem.Length >= (akt_konf_pos + sizeof(ushort)))
            {
                // AddtionalDatenSize absolut aus der Bindungsdatei auslesen und diese für das 
                // nachfolgend Einlesen der Konfigurationslisten merken
                mem.Seek(akt_konf_pos, SeekOrigin.Begin);
                byte[] buff = new byte[sizeof(ushort)];
                mem.Read(buff, 0, buff.Length);
                UInt16 readed = BitConverter.ToUInt16(buff, 0);
                // aktuelle Positon um die gelesenen Anzahl Byte erhöhen
                akt_konf_pos += readed + sizeof(ushort) + sizeof(ushort);
                AdditionalModulParamsLoaded = true;
            }
            // aktuelle Ausleseposition im Flashstream wieder zurücksetzen
            mem.Seek(akt_stream_pos, SeekOrigin.Begin);
        }
        // Liest die Konfigurationslisten, soweit sie in der Datei vorhanden sind
        public static void ReadKonfigListsAsFarAsPossible(MemoryStream mem, ref long akt_konf_pos, ref uint readlists, ref uint konf_listscount)
        {
            // aktuelle Ausleseposition im Flashstream zwischenspeichern
            long akt_stream_pos = mem.Position;

            // Each pass skips one list made of 4 header bytes followed by count UInt16 words;
            // count 3 at offset 10 puts the next list at 10 + 6 + 4 = 20. Because readlists and
            // akt_konf_pos are ref values, a stop on short data keeps both, and a later call with
            // the same variables continues from that list.
            while (readlists != konf_listscount)
            {
                // All 4 header bytes must be present, because the count is the second UInt16 of
                // the header.
                if (mem.Length >= (akt_konf_pos + (sizeof(UInt32))))
                {
                    // Konfigurationliste absolut aus der Bindungsdatei auslesen und diese für das 
                    // nachfolgende Parsen merken
                    mem.Seek(akt_konf_pos + 2, SeekOrigin.Begin);
                    byte[] buff = new byte[sizeof(UInt16)];
                    mem.Read(buff, 0, buff.Length);
                    UInt16 count = BitConverter.ToUInt16(buff, 0);
                    // aktuelle Positon um die gelesenen Anzahl Byte erhöhen
                    akt_konf_pos += count * 2 + sizeof(UInt16) + sizeof(UInt16);
                    // Anzahl gelesener Konfigurationslisten erhöhen
                    readlists++;
                }
                else
                {
                    break;
                }
            }

            // aktuelle Ausleseposition im Flashstream wieder zurücksetzen
            mem.Seek(akt_stream_pos, SeekOrigin.Begin);
        }

        /// <summary>
        /// Measures the module-value section, laid out the way LoadModuleVals reads it: UInt16
        /// payload size, UInt16 unpacked size, then the payload. With fewer than 2 bytes after the
        /// offset nothing changes.
        /// </summary>
        public static void ReadModuleVals(MemoryStream mem, ref long akt_konf_pos, ref bool ModuleValsLoaded)
        {
            // aktuelle Ausleseposition im Flashstream zwischenspeichern
            long akt_stream_pos = mem.Position;
            if (mem.Length >= (akt_konf_pos + 2))
            {
                // ModulValsSize absolut aus der Bindungsdatei auslesen und diese für das 
                // nachfolgend Einlesen der Konfigurationslisten merken
                mem.Seek(akt_konf_pos, SeekOrigin.Begin);
                byte[] buff = new byte[2];
                mem.Read(buff, 0, buff.Length);
                UInt16 readed = BitConverter.ToUInt16(buff, 0);
                // aktuelle Positon um die gelesenen Anzahl Byte erhöhen
                akt_konf_pos += readed + 2 + 2; //ulongsize=2
                ModuleValsLoaded = true;
            }
            // aktuelle Ausleseposition im Flashstream wieder zurücksetzen
            mem.Seek(akt_stream_pos, SeekOrigin.Begin);
        }

        /// <summary>
        /// Same measuring step for the text section, whose header matches the one LoadTexte reads;
        /// the arithmetic is identical to ReadModuleVals.
        /// </summary>
        public static void ReadText(MemoryStream mem, ref long akt_konf_pos, ref bool TextLoaded)
        {
            // aktuelle Ausleseposition im Flashstream zwischenspeichern
            long akt_stream_pos = mem.Position;
            if (mem.Length >= (akt_konf_pos + 2))
            {
                // TextLoaded absolut aus der Bindungsdatei auslesen und diese für das 
                // nachfolgend Einlesen der Konfigurationslisten merken
                mem.Seek(akt_konf_pos, SeekOrigin.Begin);
                byte[] buff = new byte[2];
                mem.Read(buff, 0, buff.Length);
                UInt16 readed = BitConverter.ToUInt16(buff, 0);
                // aktuelle Positon um die gelesenen Anzahl Byte erhöhen
                akt_konf_pos += readed + 2 + 2; //ulongsize=2
                TextLoaded = true;
            }
            // aktuelle Ausleseposition im Flashstream wieder zurücksetzen
            mem.Seek(akt_stream_pos, SeekOrigin.Begin);
        }

        #region ReadParseExecute
        /// <summary>
        /// Reads a whole image from the current position of str in stored order. Each loader leaves
        /// str at the start of the next section, so the calls cannot be reordered. Results go to
        /// the ref arguments; lists and Positions are appended to, not cleared.
        /// </summary>
        internal static void decompileFlash(Stream str, ref System.Collections.Hashtable customNames, ref byte[] jalbeTiaParameters, ref DataTable[] tables, ref List<EventList> lists, ref List<Point> Positions, ref byte loggingLevel)
        {
            int maxList = -1;
            LoadProperties(str, ref loggingLevel);
            byte[] value = new byte[2];
            str.Read(value, 0, value.Length);
            UInt16 count = BitConverter.ToUInt16(value, 0);
            // The loop relies on each EventList.Load leaving str at the start of the next list; no
            // offset is recomputed here.
            for (int i = 0; i < count; i++)
            {
                EventList list = new EventList(0);
                list.Load(str);
                if (maxList < list.GetIndex())
                {
                    maxList = list.GetIndex();
                }
                lists.Add(list);
            }
            // If str ends after the lists, the reads below get no bytes and their size fields stay
            // zero. Each loader then returns its empty default: an empty Hashtable, no positions,
            // 760 bytes of 0xFF and no tables.
            customNames = LoadTexte(str);
            LoadAdditionalData(str, Positions);
            jalbeTiaParameters = LoadAdditionalModulParams(str);
            tables = LoadModuleVals(str);
        }

        /// <summary>
        /// For each RM6 module in every CAN-id bucket, each actor not yet in an event group (type
        /// NONE) is treated as a relay output and checked against every event-list set. Matches are
        /// written into the module's specificValues under relay-specific fault keys. The cast to
        /// SimpleRelaisActor requires every such actor to be one; any other type throws
        /// InvalidCastException.
        /// </summary>
        internal static void detectRMSurveillance(ref Dictionary<int, List<ManagerLayer.Models.Modules.StandardModuleModel>> allModules, Dictionary<int, List<EventList>> allEventLists)
        {
            foreach (KeyValuePair<int, List<StandardModuleModel>> kvp in allModules)
            {
                foreach (StandardModuleModel module in kvp.Value)
                {
                    if (module.type == StandardModuleModel.ModuleType.RM6)
                    {
                        foreach (IAuSensorActor actor in module.actors)
                        {
                            if (actor.getEventGroupType() == EventGroupController.Type.NONE)
                            {
                                // Relay 1 keys are the default, so an outputId of 1 or any value
                                // outside 2 to 6 uses them.
                                ManagerLayer.Models.Modules.ConfigItems.MODULE faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_FAULT_EVALUATION;
                                ManagerLayer.Models.Modules.ConfigItems.MODULE faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_FAULT_TARGETS;

                                switch (((SimpleRelaisActor)actor).outputId)
                                {
                                    case 2:
                                        faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_FAULT_EVALUATION;
                                        faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_FAULT_TARGETS;
                                        break;
                                    case 3:
                                        faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_FAULT_EVALUATION;
                                        faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_FAULT_TARGETS;
                                        break;
                                    case 4:
                                        faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_FAULT_EVALUATION;
                                        faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_FAULT_TARGETS;
                                        break;
                                    case 5:
                                        faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_FAULT_EVALUATION;
                                        faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_FAULT_TARGETS;
                                        break;
                                    case 6:
                                        faultOption = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_FAULT_EVALUATION;
                                        faultTarget = ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_FAULT_TARGETS;
                                        break;
                                }

                                foreach (KeyValuePair<int, List<EventList>> eventLists in allEventLists)
                                {
                                    List<EventList> evls = eventLists.Value;

                                    // The dictionary key is the CAN id and is cast to byte,
                                    // keeping only its low 8 bits.
                                    var opt = getRMSurveillance((SimpleRelaisActor)actor, evls, (byte)eventLists.Key);

                                    if (opt.value != 0)
                                    {
                                        // The target entry collects the CAN ids whose lists watch
                                        // this relay. An existing list is extended and anything
                                        // else is replaced by a new List<byte>, so matches from
                                        // ids 3 and 5 give [3, 5].
                                        if (module.specificValues[faultTarget] is IList)
                                        {
                                            ((IList)module.specificValues[faultTarget]).Add((byte)eventLists.Key);
                                        }
                                        else
                                        {
                                            module.specificValues[faultTarget] = new List<byte> { (byte)eventLists.Key };
                                        }

                                        // The option is overwritten on every match, so the last
                                        // matching CAN id in dictionary order decides it.
                                        module.specificValues[faultOption] = opt;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks in features for RMState and StoerState and returns fitting faultevaluationoption.value
        /// </summary>
        /// <returns></returns>
        static ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption getRMSurveillance(SimpleRelaisActor actor, List<EventList> eventLists, byte localCanId)
        {
            // READ SOLUTION
            bool isDMWatched = ListHelper.isRMWatching(actor, Entry.Functions.DM_E_STOERUNG, eventLists, localCanId);
            bool isSMWatched = ListHelper.isRMWatching(actor, Entry.Functions.SM_E_STOERUNG, eventLists, localCanId);
            bool isPMWatched = ListHelper.isRMWatching(actor, Entry.Functions.PM_E_STOERUNG, eventLists, localCanId);

            // Each of the seven combinations with at least one watched fault function maps to one
            // collective option; for example, DM and PM watched without SM gives
            // COLLECTIVE_FAULT_DMS_PMS.
            if(isDMWatched == true && isSMWatched == false && isPMWatched == false)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS);
            }else
            if (isDMWatched == false && isSMWatched == true && isPMWatched == false)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS);
            }else
            if (isDMWatched == false && isSMWatched == false && isPMWatched == true)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_PMS);
            }else
            if (isDMWatched == true && isSMWatched == true && isPMWatched == false)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS);
            }else
            if (isDMWatched == true && isSMWatched == false && isPMWatched == true)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS_PMS);
            }else
            if (isDMWatched == false && isSMWatched == true && isPMWatched == true)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_PMS);
            }else
            if (isDMWatched == true && isSMWatched == true && isPMWatched == true)
            {
                return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS_PMS);
            }




            // Reached only when none of the three functions is watched.
            return new ManagerLayer.Models.Modules.RelaisModule.FaultEvaluationOption(ManagerLayer.Models.Modules.RelaisModule.RelaisOption.NONE);
        }


        /// <summary>
        /// Decodes the additional-data section: UInt32 section size, UInt32 unpacked size, then a
        /// raw deflate stream (the true argument means no zlib header). The unpacked bytes hold a
        /// UInt16 point count followed by a UInt16 X and a UInt16 Y per point, added to Positions
        /// in order; count 2 with (10, 20) and (30, 40) takes 10 bytes and adds two points.
        /// </summary>
        private static void LoadAdditionalData(Stream str, List<Point> Positions)
        {
            // Any exception ends the section silently; points added before it stay in Positions.
            try
            {
                byte[] value = new byte[4];
                str.Read(value, 0, value.Length);
                int draughtsmanSize = (int)BitConverter.ToUInt32(value, 0); //UINT32SIZE=4 

                str.Read(value, 0, 4);
                int zippedListSize = (int)BitConverter.ToUInt32(value, 0);
                // pos1 marks where the compressed data starts, so the seek below can land after
                // it.
                long pos1 = str.Position;

                Inflater zip = new Inflater(true);
                InflaterInputStream unzipper = new InflaterInputStream(str, zip);
                // With an unpacked size of 0 nothing is inflated and str stays right after the 8
                // header bytes.
                if (zippedListSize > 0)
                {
                    byte[] unzippedList = new byte[zippedListSize];
                    int acuRead = 0;
                    int toRead = unzippedList.Length;
                    // One Read may return fewer bytes than asked, so reads are summed until the
                    // inflater yields nothing more.
                    while (true)
                    {
                        int readed = unzipper.Read(unzippedList, acuRead, toRead);
                        if (readed <= 0)
                            break;

                        acuRead += readed;
                        toRead -= readed;
                    }

                    MemoryStream memory = new MemoryStream();
                    memory.Write(unzippedList, 0, unzippedList.Length);
                    memory.Flush();
                    memory.Seek(0, SeekOrigin.Begin);

                    byte[] buffer = new byte[2];
                    memory.Read(buffer, 0, buffer.Length);
                    toRead = BitConverter.ToUInt16(buffer, 0);
                    // Each point takes 4 bytes, so count n needs 2 + 4n unpacked bytes.
                    for (int i = 0; i < toRead; i++)
                    {
                        Point pos = new Point();
                        memory.Read(buffer, 0, buffer.Length);
                        pos.X = BitConverter.ToUInt16(buffer, 0);
                        memory.Read(buffer, 0, buffer.Length);
                        pos.Y = BitConverter.ToUInt16(buffer, 0);
                        Positions.Add(pos);
                    }

                    memory.Close();
                    memory.Flush();
                    memory.Dispose();

                    // The inflater reads str in buffered chunks, so str's position no longer marks
                    // the end of the section; seeking from pos1 by the section size does.
                    str.Seek(pos1 + draughtsmanSize, SeekOrigin.Begin);
                }
            }
            catch
            {
                //kein Fehler da neu
            }
        }

        /// <summary>
        /// Returns a 760-byte table of module parameters from a UInt16 section size, a UInt16
        /// unpacked size and a deflate block. The unpacked size is only tested against zero; the
        /// inflate length is always the array length. Shorter data leaves the remaining bytes at
        /// 0xFF, and only the first 760 inflated bytes are read.
        /// </summary>
        private static byte[] LoadAdditionalModulParams(Stream str)
        {
            //alle default auf 255
            byte[] additionalModulParams = new byte[760];
            for (int i = 0; i < 760; i++)
            {
                additionalModulParams[i] = 0xFF;
            }

            // On an exception the array is returned as it is, holding any bytes inflated before
            // the failure over the 0xFF defaults.
            try
            {
                byte[] value = new byte[2];
                str.Read(value, 0, 2);
                int additionalModuleParamsSize = BitConverter.ToUInt16(value, 0);

                str.Read(value, 0, 2);
                UInt16 unzippedSize = BitConverter.ToUInt16(value, 0);

                long pos1 = str.Position;

                Inflater zip = new Inflater(true);
                InflaterInputStream unzipper = new InflaterInputStream(str, zip);

                int acuRead = 0;
                int toRead = additionalModulParams.Length;

                // On a zero unpacked size the defaults return at once and str stays after the 4
                // header bytes.
                if (unzippedSize == 0)
                {
                    return additionalModulParams;
                }

                while (true)
                {
                    int readed = unzipper.Read(additionalModulParams, acuRead, toRead);
                    if (readed <= 0)
                        break;

                    acuRead += readed;
                    toRead -= readed;
                }

                // Same repositioning as in LoadAdditionalData, needed because the inflater reads
                // ahead.
                str.Seek(pos1 + additionalModuleParamsSize, SeekOrigin.Begin);
            }
            catch
            {
                //kein Fehler da neu
            }

            return additionalModulParams;
        }

        /// <summary>
        /// Returns the module-value DataTables: UInt16 section size, UInt16 unpacked size, then a
        /// raw deflate block of exactly that many bytes holding a BinaryFormatter-serialized
        /// DataTable array. A zero unpacked size, a type RestrictedBinder rejects, or any other
        /// failure yields an empty array. The size is a UInt16, so the serialized tables fit in at
        /// most 65535 bytes.
        /// </summary>
        private static DataTable[] LoadModuleVals(Stream str)
        {
            DataTable[] imported = new DataTable[0];

            try
            {
                byte[] value = new byte[2];
                str.Read(value, 0, 2);
                int moduleValSize = BitConverter.ToUInt16(value, 0);

                str.Read(value, 0, 2);
                UInt16 unzippedSize = BitConverter.ToUInt16(value, 0);

                long pos1 = str.Position;

                Inflater zip = new Inflater(true);
                InflaterInputStream unzipper = new InflaterInputStream(str, zip);

                int acuRead = 0;
                int toRead = unzippedSize;

                byte[] unzippedList = new byte[toRead];

                if (unzippedSize == 0)
                {
                    return new DataTable[0];
                }

                while (true)
                {
                    int readed = unzipper.Read(unzippedList, acuRead, toRead);
                    if (readed <= 0)
                        break;

                    acuRead += readed;
                    toRead -= readed;
                }

                // Seeking before deserializing leaves str after the section even when Deserialize
                // throws.
                str.Seek(pos1 + moduleValSize, SeekOrigin.Begin);

                MemoryStream memory = new MemoryStream();
                BinaryFormatter binaryFormat = new BinaryFormatter();
                // Every type name in the payload passes through RestrictedBinder.BindToType; a
                // refused type throws and the catch returns the empty array.
                binaryFormat.Binder = new RestrictedBinder();

                memory.Write(unzippedList, 0, unzippedList.Length);

                memory.Seek(0, SeekOrigin.Begin);

                // The cast throws unless the root object is a DataTable array, which also ends in
                // the empty result.
                imported = (DataTable[])binaryFormat.Deserialize(memory);

                memory.Close();
                memory.Dispose();
            }
            catch
            {
                //kein Fehler da neu
            }

            return imported;
        }

        /// <summary>
        /// Consumes the two property bytes at the start of the image; only the first is returned,
        /// as the logging level.
        /// </summary>
        private static void LoadProperties(Stream str, ref byte LoggingLevel)
        {
            // ReadByte returns -1 at end of stream, which the byte cast turns into 255.
            LoggingLevel = (byte)str.ReadByte();

            byte konfZusatz = (byte)str.ReadByte();

            if ((konfZusatz & 0x80) == 0x80)
            {
                konfZusatz &= 0x7F;
            }

            if ((konfZusatz & 0x40) == 0x40)
            {
                konfZusatz &= 0xBF;
            }
        }

        /// <summary>
        /// Same layout as LoadModuleVals, but the payload is a serialized Hashtable of custom
        /// names; a failure or a zero unpacked size gives an empty Hashtable.
        /// </summary>
        private static Hashtable LoadTexte(Stream str)
        {
            Hashtable customNames = new Hashtable();
            //alle texte
            try
            {
                byte[] value = new byte[2];
                str.Read(value, 0, 2);
                int txtSize = BitConverter.ToUInt16(value, 0);

                str.Read(value, 0, 2);
                UInt16 unzippedSize = BitConverter.ToUInt16(value, 0);

                long pos1 = str.Position;

                Inflater zip = new Inflater(true);
                InflaterInputStream unzipper = new InflaterInputStream(str, zip);

                int acuRead = 0;
                int toRead = unzippedSize;

                byte[] unzippedList = new byte[toRead];

                if (unzippedSize == 0)
                {
                    return new Hashtable();
                }

                while (true)
                {
                    int readed = unzipper.Read(unzippedList, acuRead, toRead);
                    if (readed <= 0)
                        break;

                    acuRead += readed;
                    toRead -= readed;
                }

                // str is repositioned before deserializing, so it is ready for LoadAdditionalData
                // even if the payload is refused.
                str.Seek(pos1 + txtSize, SeekOrigin.Begin);

                MemoryStream memory = new MemoryStream();
                BinaryFormatter binaryFormat = new BinaryFormatter();
                binaryFormat.Binder = new RestrictedBinder();

                memory.Write(unzippedList, 0, unzippedList.Length);

                memory.Seek(0, SeekOrigin.Begin);

                customNames = (Hashtable)binaryFormat.Deserialize(memory);

                memory.Close();
                memory.Dispose();
            }
            catch
            {

            }

            return customNames;
        }
        #endregion

        /// <summary>
        /// Lässt beim Deserialisieren nur die Typen zu, die in den gespeicherten Texten und Modulwerten vorkommen.
        /// </summary>
        private sealed class RestrictedBinder : SerializationBinder
        {
            /// <summary>
            /// Type names accepted from assemblies whose name starts with mscorlib: primitives,
            /// strings, several value types, and Hashtable, ArrayList and BitArray.
            /// </summary>
            private static readonly HashSet<string> allowedCoreTypes = new HashSet<string>
            {
                "System.Collections.Hashtable",
                "System.Collections.ArrayList",
                "System.Collections.BitArray",
                "System.Version",
                "System.Object",
                "System.String",
                "System.Boolean",
                "System.Byte",
                "System.SByte",
                "System.Char",
                "System.Int16",
                "System.UInt16",
                "System.Int32",
                "System.UInt32",
                "System.Int64",
                "System.UInt64",
                "System.Single",
                "System.Double",
                "System.Decimal",
                "System.DateTime",
                "System.TimeSpan",
                "System.Guid",
                "System.DBNull",
                "System.Globalization.CultureInfo"
            };

            /// <summary>
            /// Type names accepted from the System.Data assembly.
            /// </summary>
            private static readonly HashSet<string> allowedDataTypes = new HashSet<string>
            {
                "System.Data.DataTable",
                "System.Data.SerializationFormat",
                "System.Data.PropertyCollection",
                "System.Data.MappingType",
                "System.Data.DataRowState",
                "System.Data.DataSetDateTime",
                "System.Data.SimpleType"
            };

            /// <summary>
            /// Trailing '[' and ']' are stripped before lookup so arrays of a listed type pass:
            /// "System.Data.DataTable[]" is checked as System.Data.DataTable. Names from any other
            /// assembly, and names that match no listed entry, are refused with a
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                string elementName = (typeName ?? string.Empty).TrimEnd('[', ']');
                string assembly = assemblyName ?? string.Empty;
                bool allowed = false;

                // The System.Data test includes the comma, so only the assembly named exactly
                // System.Data matches, not one whose name merely begins with it.
                if (assembly.StartsWith("mscorlib", StringComparison.Ordinal))
                {
                    allowed = allowedCoreTypes.Contains(elementName);
                }
                else if (assembly.StartsWith("System.Data,", StringComparison.Ordinal))
                {
                    allowed = allowedDataTypes.Contains(elementName);
                }

                if (!allowed)
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }

                // The full name, brackets included, is resolved with throwOnError true, so a
                // listed name that cannot be loaded throws instead of returning null.
                return Type.GetType(typeName + ", " + assemblyName, true);
            }
        }

    }
}
