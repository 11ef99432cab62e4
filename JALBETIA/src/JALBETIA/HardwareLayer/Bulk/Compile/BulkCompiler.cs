/*
 * Builds the pieces of a parameter image for the device: a checksum over the parameter bytes,
 * records appended to one caller-supplied MemoryStream, and event lists gathered from relay fault
 * settings. Four of the save methods share one pattern: they reserve two length fields at the
 * current position, stream the payload through a raw deflate compressor, then seek back to fill in
 * the compressed and uncompressed byte counts and return to the end. Each writer starts at the
 * stream's current Position and leaves it just past its own output, so the order in which a caller
 * invokes them fixes the layout a reader must follow. The two addRMSurveillance overloads write
 * nothing; they only extend the event list collection that saveEventLists can serialize.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Controllers;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JALBETIA.ManagerLayer.Models;
using System.Drawing;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;

namespace JALBETIA.HardwareLayer.Bulk.Compile
{
    public static class BulkCompiler
    {
        /// <summary>
        /// Computes a 16-bit additive checksum in place and stores it as two bytes of the same
        /// array, so any change to the covered bytes must be followed by a new call.
        /// </summary>
        public static void calculateChecksum(ref byte[] jalbeTiaParameters)
        {
            ushort sum = 0;
            byte val = 0;
            // The range stops before EEADR_CHKSUM, so the stored checksum byte itself is never
            // part of the sum.
            for (int address = BulkEnums.EEADR_START; address < BulkEnums.EEADR_CHKSUM; address++)
            {
                val = jalbeTiaParameters[address];
                // The four bytes starting at EEADR_SAVETIME are left out, so changing only the
                // stored save time does not change the checksum.
                if (address == BulkEnums.EEADR_SAVETIME + 0 || address == BulkEnums.EEADR_SAVETIME + 1 || address == BulkEnums.EEADR_SAVETIME + 2 || address == BulkEnums.EEADR_SAVETIME + 3)
                    continue;
                // The ushort sum wraps silently on overflow; only the low 16 bits of the true
                // total survive.
                sum += val;
            }
            // The shifts act on the value promoted to int and leave it unchanged; the byte cast
            // keeps the low 8 bits. A sum of 0x1234 stores 0x34 here and 0x12 at EEADR_SMLASTB.
            jalbeTiaParameters[BulkEnums.EEADR_CHKSUM] = (byte)(sum << 8 >> 8);
            jalbeTiaParameters[BulkEnums.EEADR_SMLASTB] = (byte)(sum >> 8);
        }

        /// <summary>
        /// Appends a compressed list of points. The record holds two 4-byte length fields, then raw
        /// deflate data with a 16-bit count followed by X and Y of each point as 16-bit values, all
        /// in BitConverter's byte order. For three points the uncompressed payload is 2 + 3 × 4 =
        /// 14 bytes, so the second length field receives 14.
        /// </summary>
        public static void SaveAdditionalData(System.IO.MemoryStream str, List<Point> Positions)
        {
            byte[] chunk = new byte[4];
            // Remembered so the zero placeholders can be overwritten once the sizes are known.
            long prePos = str.Position;

            // write preliminary length values
            str.Write(chunk, 0, chunk.Length); // Länge der komprimierten Daten
            str.Write(chunk, 0, chunk.Length); // Länge der unkomprimierten Daten

            // The second argument requests deflate output without zlib header and trailer, so a
            // reader must inflate raw data; this Deflater instance is kept so TotalIn and TotalOut
            // can be read after the stream is finished.
            Deflater def = new Deflater(Deflater.BEST_COMPRESSION, true);
            // Disposing this wrapper at the end of the block must leave str open, because the
            // length fields are patched afterwards and Seek on a closed MemoryStream throws.
            using (DeflaterOutputStream strcompdata = new DeflaterOutputStream(str, def))
            {
                strcompdata.IsStreamOwner = false; // Stream bleibt nach dem Komprimieren noch erhalten!

                // anzahl element in list positions
                chunk = BitConverter.GetBytes((ushort)Positions.Count);
                strcompdata.WriteByte(chunk[0]);
                strcompdata.WriteByte(chunk[1]);

                for (int i = 0; i < Positions.Count; i++)
                {
                    //Listenposition 0 entspricht CAN-ID 1, diese wird aber auch benötigt weil 0 = keine Quelle
                    chunk = BitConverter.GetBytes((ushort)Positions[i].X);
                    strcompdata.WriteByte(chunk[0]);
                    strcompdata.WriteByte(chunk[1]);
                    chunk = BitConverter.GetBytes((ushort)Positions[i].Y);
                    strcompdata.WriteByte(chunk[0]);
                    strcompdata.WriteByte(chunk[1]);
                }

                strcompdata.Flush();
                // Finish makes the deflater emit its final block, so TotalOut counts every
                // compressed byte before it is read below.
                strcompdata.Finish();
            }
            str.Flush();

            // End of the compressed data, restored after patching so later writers append rather
            // than overwrite.
            long postPos = str.Position;
            str.Seek(prePos, System.IO.SeekOrigin.Begin);
            // TotalOut is the compressed count and TotalIn the uncompressed one, matching the
            // order of the two placeholders.
            chunk = BitConverter.GetBytes((uint)def.TotalOut);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);
            str.WriteByte(chunk[2]);
            str.WriteByte(chunk[3]);
            chunk = BitConverter.GetBytes((uint)def.TotalIn);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);
            str.WriteByte(chunk[2]);
            str.WriteByte(chunk[3]);

            // Returning here leaves Position just past this record for whatever the caller writes
            // next.
            str.Seek(postPos, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Same record layout as SaveAdditionalData but with 2-byte length fields, and the payload
        /// is the parameter array passed through unchanged.
        /// </summary>
        public static void SaveAdditionalModulParams(System.IO.MemoryStream str, byte[] jalbeTiaParameters)
        {
            byte[] chunk = new byte[2];
            long prePos = str.Position;

            // write preliminary length values
            str.Write(chunk, 0, chunk.Length); // Länge der komprimierten Daten
            str.Write(chunk, 0, chunk.Length); // Länge der unkomprimierten Daten

            Deflater def = new Deflater(Deflater.BEST_COMPRESSION, true);
            using (DeflaterOutputStream strcompdata = new DeflaterOutputStream(str, def))
            {
                strcompdata.IsStreamOwner = false; // Stream bleibt nach dem Komprimieren noch erhalten!

                // 30 Module * 16 Parameter(jedes Modul einen Eintrag in der byte[]) * 18 Byte(1Byte Config Words, 16 Byte Modulspezifische Parameter, 1Byte reserved)
                strcompdata.Write(jalbeTiaParameters, 0, jalbeTiaParameters.Length);

                strcompdata.Flush();
                strcompdata.Finish();
            }
            str.Flush();

            long postPos = str.Position;
            str.Seek(prePos, System.IO.SeekOrigin.Begin);
            // Only the low 16 bits of each count are stored; an array or compressed output larger
            // than 65535 bytes leaves a length field that does not match the data.
            chunk = BitConverter.GetBytes((ushort)def.TotalOut);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);
            chunk = BitConverter.GetBytes((ushort)def.TotalIn);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);

            str.Seek(postPos, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Writes the list count as an uncompressed 16-bit value, then lets each EventList append
        /// itself in list order.
        /// </summary>
        public static void saveEventLists(System.IO.MemoryStream mem, List<EventList> eventlists)
        {
            // One fresh instance per call is handed to every Save below, so anything it collects
            // is shared across all lists of this call.
            MyHashTable anz = new MyHashTable();
            byte[] chunk = BitConverter.GetBytes((ushort)eventlists.Count);
            mem.WriteByte(chunk[0]);
            mem.WriteByte(chunk[1]);

            foreach (EventList el in eventlists)
                el.Save(mem, anz);
        }

        /// <summary>
        /// Same compressed record layout with 2-byte lengths. Only tables[0] is serialized, with
        /// BinaryFormatter; the remaining entries of tables are not read.
        /// </summary>
        public static void SaveModuleVals(System.IO.MemoryStream str, DataTable[][] tables)
        {
            byte[] chunk = new byte[2];
            long prePos = str.Position;

            // write preliminary length values
            str.Write(chunk, 0, chunk.Length); // Länge der komprimierten Daten
            str.Write(chunk, 0, chunk.Length); // Länge der unkomprimierten Daten

            Deflater def = new Deflater(Deflater.BEST_COMPRESSION, true);
            using (DeflaterOutputStream strcompdata = new DeflaterOutputStream(str, def))
            {
                strcompdata.IsStreamOwner = false; // Stream bleibt nach dem Komprimieren noch erhalten!
                // für jedes modul liste mit anzahl werten, für jeden wert liste mit werten
                // Tabellen ist schrecklich langsam!

                MemoryStream strwriter = new System.IO.MemoryStream();
                BinaryFormatter bformatter = new BinaryFormatter();

                // When tables[0] is null nothing is written into the deflater, yet the record is
                // still completed: it holds a short empty compressed stream and an uncompressed
                // length of 0.
                if (tables[0] != null)
                {
                    // The formatter writes to a separate in-memory buffer first, and its bytes are
                    // fed to the compressor in one write.
                    bformatter.Serialize(strwriter, tables[0]);
                    byte[] dataset = strwriter.ToArray();
                    strcompdata.Write(dataset, 0, dataset.Length);
                }
                strwriter.Dispose();

                strcompdata.Flush();
                strcompdata.Finish();
            }
            str.Flush();

            long postPos = str.Position;
            str.Seek(prePos, System.IO.SeekOrigin.Begin);
            // Lengths above 65535 keep only their low 16 bits, as in the other records with 2-byte
            // fields.
            chunk = BitConverter.GetBytes((ushort)def.TotalOut);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);
            chunk = BitConverter.GetBytes((ushort)def.TotalIn);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);

            str.Seek(postPos, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Writes two uncompressed bytes with no length field: the logging level, then a property
        /// byte.
        /// </summary>
        public static void SaveProperties(System.IO.MemoryStream str, byte loggingLevel)
        {
            // The value 3 has both lowest bits set, the two flags named in the trailing note.
            byte propbyte = 3; // 1 and 2     // MessageFromUsbEnabled;

            str.WriteByte(loggingLevel);
            str.WriteByte(propbyte);
        }

        /// <summary>
        /// Same compressed record layout with 2-byte lengths; the payload is the whole Hashtable as
        /// produced by BinaryFormatter.
        /// </summary>
        public static void SaveTexte(System.IO.MemoryStream str, Hashtable grp)
        {
            byte[] chunk = new byte[2];
            long prePos = str.Position;

            // write preliminary length values
            str.Write(chunk, 0, chunk.Length); // Länge der komprimierten Daten
            str.Write(chunk, 0, chunk.Length); // Länge der unkomprimierten Daten

            Deflater def = new Deflater(Deflater.BEST_COMPRESSION, true);
            using (DeflaterOutputStream strcompdata = new DeflaterOutputStream(str, def))
            {
                strcompdata.IsStreamOwner = false; // Stream bleibt nach dem Komprimieren noch erhalten!
                                                   // für jedes modul liste mit anzahl werten, für jeden wert liste mit werten
                                                   // Tabellen ist schrecklich langsam!

                MemoryStream strwriter = new System.IO.MemoryStream();
                BinaryFormatter bformatter = new BinaryFormatter();

                // Every key and value in grp must be serializable; otherwise Serialize throws
                // after the placeholders were already written to str.
                bformatter.Serialize(strwriter, grp);

                byte[] dataset = strwriter.ToArray();
                strcompdata.Write(dataset, 0, dataset.Length);

                strwriter.Dispose();

                strcompdata.Flush();
                strcompdata.Finish();
            }
            str.Flush();

            long postPos = str.Position;
            str.Seek(prePos, System.IO.SeekOrigin.Begin);
            // A serialized table larger than 65535 bytes leaves a truncated uncompressed length
            // here.
            chunk = BitConverter.GetBytes((ushort)def.TotalOut);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);
            chunk = BitConverter.GetBytes((ushort)def.TotalIn);
            str.WriteByte(chunk[0]);
            str.WriteByte(chunk[1]);

            str.Seek(postPos, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Sammeln der RM surveillance und übergabe in Eventlist
        /// Zentrale sammelt nur Eigene Fehler und RM surveillance
        /// </summary>
        internal static void addRMSurveillance(List<StandardModuleModel> modules, ref List<EventList> eventlists)
        {
            // Each RM6 module has its relays 1 to 6 checked in turn; a relay whose fault
            // evaluation option has a nonzero value is passed, with that value and its target
            // list, to RM.addSignalFaults along with eventlists. A zero value skips the relay, and
            // modules of other types are ignored.
            foreach (StandardModuleModel module in modules)
            {
                if (module.type == StandardModuleModel.ModuleType.RM6)
                {
                    // The cast relies on the RM6 type check above.
                    RelaisModule rm = (RelaisModule)module;
                    // getActor is asked with index 1 and the NONE group and function; the result
                    // is cast to SimpleRelaisActor before being passed on.
                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(1, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_TARGETS], ref eventlists);

                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(2, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_TARGETS], ref eventlists);

                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(3, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_TARGETS], ref eventlists);

                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(4, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_TARGETS], ref eventlists);

                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(5, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_TARGETS], ref eventlists);

                    if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_EVALUATION]).value) != 0)
                        RM.addSignalFaults((SimpleRelaisActor)rm.getActor(6, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_TARGETS], ref eventlists);
                }
            }
        }

        /// <summary>
        /// sammeln der RM surveilance und übergabe in eventlists anhand der can id
        /// Module sammeln nur eigene Fehler und die von RM im Eventgroup
        /// </summary>
        internal static void addRMSurveillance(Dictionary<byte, Configuration> configurations, ref List<EventList> eventlists, byte canId)
        {
            // Unlike the overload above, this one walks the modules of every configuration and
            // passes a relay on only when its target list contains canId.
            foreach (KeyValuePair<byte, Configuration> subMod in configurations)
            {
                foreach (StandardModuleModel module in subMod.Value.modules)
                {
                    if (module.type == StandardModuleModel.ModuleType.RM6)
                    {
                        List<byte> targets = new List<byte>();
                        RelaisModule rm = (RelaisModule)module;
                        // The evaluation option is checked before the targets, so a relay with
                        // value 0 is skipped even when canId is listed.
                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_TARGETS];
                            // Example: targets {2, 5} with canId 5 adds this relay's faults, while
                            // canId 3 adds nothing.
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(1, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R1_FAULT_EVALUATION]).value, targets, ref eventlists);
                        }

                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_TARGETS];
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(2, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R2_FAULT_TARGETS], ref eventlists);
                        }

                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_TARGETS];
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(3, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R3_FAULT_TARGETS], ref eventlists);
                        }

                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_TARGETS];
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(4, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R4_FAULT_TARGETS], ref eventlists);
                        }

                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_TARGETS];
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(5, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R5_FAULT_TARGETS], ref eventlists);
                        }

                        if ((((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_EVALUATION]).value) != 0)
                        {
                            targets = (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_TARGETS];
                            // Relays are handled in order 1 to 6, so additions to eventlists
                            // follow that order within each module.
                            if (targets.Contains(canId))
                                RM.addSignalFaults((SimpleRelaisActor)rm.getActor(6, EventGroupController.Type.NONE, RelaisActorFunction.NONE), ((RelaisModule.FaultEvaluationOption)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_EVALUATION]).value, (List<byte>)rm.specificValues[ConfigItems.MODULE.RM_R6_FAULT_TARGETS], ref eventlists);
                        }
                    }
                }
            }
        }
    }
}
