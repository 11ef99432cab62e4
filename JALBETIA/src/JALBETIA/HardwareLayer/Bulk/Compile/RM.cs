/*
 * Builds relay-module output in two independent steps: addSignalFaults adds fault signals to the
 * event lists for each CAN id, and compile packs each relay's signalling mode into the module's
 * ten-byte configuration slot. The two methods share no state in this class. compile fills a
 * ConfigWordsWrapper over ten zeroed bytes, copies them to the slot at MODCONF_BEGIN plus
 * MODCONF_PARTSIZE times the module id, and records the module name under "@" plus its id.
 */
using JALBETIA.HardwareLayer.Bulk.Decompile;
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Compile {
    class RM {

        /// <summary>
        /// For every CAN id in canIds, each of the SMS, DMS and PMS groups that the option includes
        /// gets one insertSignalIntoFault call. The three-group option therefore adds three calls
        /// per id, and an empty list adds none.
        /// </summary>
        public static void addSignalFaults(SimpleRelaisActor relais, RelaisModule.RelaisOption relaisOption, List<byte> canIds, ref List<Models.EventList> eventlists) { //SMS, DMS,, SMS+DMS, DMS+PMS, PMS, SMS+PMS, SMS+DMS+PMS
            foreach(byte canId in canIds) {
                ushort source;
                if(relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_PMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS_PMS) {
                    source = relais.module.id;
                    // If the high byte of the id already equals the module's CAN id, only the low
                    // byte is kept. A CAN id other than the module's own then puts the module's
                    // CAN id into the high byte. For example, with id 5 and module CAN id 2, the
                    // source is 5 for CAN id 2 and 0x0205 for CAN id 4.
                    if(relais.module.canId == (source >> 8)) {
                        source &= 255;

                    }
                    if(canId != relais.module.canId) {
                        source = (ushort)((relais.module.canId << 8) | source);
                    }
                    // The two output-derived arguments are 10*(outputId-1)+1 and 10*(outputId-1),
                    // so output 3 passes 21 and 20; the timeout is cast to ushort.
                    ListHelper.insertSignalIntoFault(Entry.Functions.SM_E_STOERUNG, source, (ushort)(((relais.outputId - 1) * 10) + 1), (ushort)((relais.outputId - 1) * 10), (ushort)relais.timeout, ref eventlists);
                }
                // This is not an else-if, because a combined option falls into several of these
                // blocks, each using the same source derivation with its own fault function.
                if(relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS_PMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS_PMS) {
                    source = relais.module.id;
                    if(relais.module.canId == (source >> 8)) {
                        source &= 255;

                    }
                    if(canId != relais.module.canId) {
                        source = (ushort)((relais.module.canId << 8) | source);
                    }
                    ListHelper.insertSignalIntoFault(Entry.Functions.DM_E_STOERUNG, source, (ushort)(((relais.outputId - 1) * 10) + 1), (ushort)((relais.outputId - 1) * 10), (ushort)relais.timeout, ref eventlists);


                }
                if(relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_PMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_DMS_PMS || relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_PMS ||  relaisOption == RelaisModule.RelaisOption.COLLECTIVE_FAULT_SMS_DMS_PMS) {
                    source = relais.module.id;
                    if(relais.module.canId == (source >> 8)) {
                        source &= 255;
                    }
                    if(canId != relais.module.canId) {
                        source = (ushort)((relais.module.canId << 8) | source);
                    }
                    ListHelper.insertSignalIntoFault(Entry.Functions.PM_E_STOERUNG, source, (ushort)(((relais.outputId - 1) * 10) + 1), (ushort)((relais.outputId - 1) * 10), (ushort)relais.timeout, ref eventlists);
                }
            }
        }
        /// <summary>
        /// Unlike IDM, no per-module dictionary entry is made; only the slot bytes and the name are
        /// written.
        /// </summary>
        internal static void compile(RelaisModule module, ref byte[] jalbeTiaParameters, ref Hashtable groupTexts) {
            ConfigWordsWrapper rmConfigWords = new ConfigWordsWrapper(new byte[0xa],
               Adresses.configWordsReference);
            // For each relay, collected wins over timed, and the timed key is read only when
            // collected is false. If both flags are true, only the collected option is set; if
            // both are false, neither is.
            if((bool)module.specificValues[MODULE.RM_R1_COLLECTED_SIGNAL]) {
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_1_COLLECTED);

            } else if((bool)module.specificValues[MODULE.RM_R1_TIMED_SIGNAL]) {
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_1_TIMED);
            }
            if((bool)module.specificValues[MODULE.RM_R2_COLLECTED_SIGNAL]) {
                
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_2_COLLECTED);
            } else if((bool)module.specificValues[MODULE.RM_R2_TIMED_SIGNAL]) {
                
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_2_TIMED);
            }
            if((bool)module.specificValues[MODULE.RM_R3_COLLECTED_SIGNAL]) { 
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_3_COLLECTED);
            } else if((bool)module.specificValues[MODULE.RM_R3_TIMED_SIGNAL]) {

                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_3_TIMED);
            }
            if((bool)module.specificValues[MODULE.RM_R4_COLLECTED_SIGNAL]) {
                
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_4_COLLECTED);
            } else if((bool)module.specificValues[MODULE.RM_R4_TIMED_SIGNAL]) {
                
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_4_TIMED);
            }
            if((bool)module.specificValues[MODULE.RM_R5_COLLECTED_SIGNAL]) {
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_5_COLLECTED);
            } else if((bool)module.specificValues[MODULE.RM_R5_TIMED_SIGNAL]) {

                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_5_TIMED);
            }
            if((bool)module.specificValues[MODULE.RM_R6_COLLECTED_SIGNAL]) {
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_6_COLLECTED);
            } else if((bool)module.specificValues[MODULE.RM_R6_TIMED_SIGNAL]) {
                
                rmConfigWords.setValue(Adresses.Options.RM_RELAIS_6_TIMED);
            }
           

            // Uses the same slot formula as IDM, so the module id alone decides which ten bytes
            // are overwritten.
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 0] = rmConfigWords.words[0];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 1] = rmConfigWords.words[1];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 2] = rmConfigWords.words[2];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 3] = rmConfigWords.words[3];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 4] = rmConfigWords.words[4];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 5] = rmConfigWords.words[5];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 6] = rmConfigWords.words[6];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 7] = rmConfigWords.words[7];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 8] = rmConfigWords.words[8];
            jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 9] = rmConfigWords.words[9];
            // Hashtable.Add throws ArgumentException on a repeated id, after the slot bytes have
            // already been written.
            groupTexts.Add("@" + module.id, module.commonValues[MODULE.NAME].ToString());
        }
    }
}
