/*
 * Turns the settings of one SensorModule into a ten-byte module configuration block and writes it
 * into the shared parameter array at the slot for the module's id. compile reads flags and numeric
 * choices from specificValues and applies the matching options through a ConfigWordsWrapper. It
 * packs the relay duration bits into words 2 and 3 by hand, then copies all ten bytes out. Along
 * the way it appends event lists through insertSmokeDetectorReset and registers the module name in
 * groupTexts under "@" plus the id. Because groupTexts.Add throws on an existing key, each module
 * id can be compiled only once per hashtable.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
namespace JALBETIA.HardwareLayer.Bulk.Compile
{
	internal static class CMSM
	{
		/// <summary>
		/// Every lookup in specificValues is cast or converted directly, so a stored value of the
		/// wrong type makes the cast or conversion throw. The wrapper starts from ten zero bytes,
		/// so only options set here end up in the block.
		/// </summary>
		internal static void compile(SensorModule module, ref byte[] jalbeTiaParameters, ref Hashtable groupTexts, ref List<EventList> eventlists)
		{
			Decompile.ConfigWordsWrapper configWordsWrapper = new Decompile.ConfigWordsWrapper(new byte[10], Adresses.configWordsReference);

			// The deadman flags take precedence: if either one is set, the sustain-with-stop flags
			// below are never read.
			if ((bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_OPEN_DEADMAN] || (bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_CLOSE_DEADMAN])
			{
				configWordsWrapper.setValue(Adresses.Options.SWITCH_MODE);

				if ((bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_OPEN_DEADMAN])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_OPEN_OPTION);
				}

				if ((bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_CLOSE_DEADMAN])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_CLOSE_OPTION);
				}
			}
			else
			{
				if ((bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_OPEN_OPTION);
				}

				if ((bool)module.specificValues[ConfigItems.MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_CLOSE_OPTION);
				}
			}

			if ((bool)module.specificValues[ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_1])
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD1_SET_TO_BMZ);
			}

			if ((bool)module.specificValues[ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_2])
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD2_SET_TO_BMZ);
			}

			// Only 1 and 0 select an option; any other value leaves the break glass surveillance
			// bits untouched.
			if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE]) == 1)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_BGU_SURVEILLANCE_TRIGGER_SHEV);
			}
			else if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE]) == 0)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_BGU_SURVEILLANCE_OFF);
			}

			if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE]) == 1)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD1_SURVEILLANCE_TRIGGER_SHEV);
			}
			else if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE]) == 0)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD1_SURVEILLANCE_OFF);
			}

			if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE]) == 1)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD2_SURVEILLANCE_TRIGGER_SHEV);
			}
			else if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE]) == 0)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_SD2_SURVEILLANCE_OFF);
			}

			// Values 2, 0 and 3 each select an option; 1 or anything else sets nothing here.
			if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE]) == 2)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_BGU_RESET_SURVEILLANCE_TRIGGER_SHEV);
			}
			else if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE]) == 0)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_BGU_RESET_SURVEILLANCE_OFF);
			}
			else if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE]) == 3)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_BGU_RESET_SURVEILLANCE_REEVALUATE_SD);
			}

			byte value = 0;

			// The duration is split across two bytes: its low 3 bits go into bits 5–7 of word 2
			// and its upper bits into the low bits of word 3. With value 0 (permanent) both ORs
			// leave the words unchanged.
			if ((bool)module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT])
			{
				configWordsWrapper.words[2] = (byte)(configWordsWrapper.words[2] | (value << 5));
				configWordsWrapper.words[3] = (byte)(configWordsWrapper.words[3] | (value >> 3));
			}
			else if ((bool)module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED])
			{
				// The Int16 is cast to byte, so only its low 8 bits survive. Example: duration 10
				// gives 10 << 5 = 320, truncated to 0x40 in word 2, and 10 >> 3 = 1 in word 3.
				value = (byte)Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_DURATION]);
				configWordsWrapper.words[2] = (byte)(configWordsWrapper.words[2] | (value << 5));
				configWordsWrapper.words[3] = (byte)(configWordsWrapper.words[3] | (value >> 3));
			}

			if ((bool)module.specificValues[ConfigItems.MODULE.CM_FRONT_BTN_DOES_RESET])
			{
				configWordsWrapper.setValue(Adresses.Options.CM_FRONT_BTN_RESET);

			}

			// Any trigger value other than 1 switches on the custom notification behaviour.
			if (Convert.ToInt16(module.specificValues[ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_TRIGGER]) != 1)
			{
				configWordsWrapper.setValue(Adresses.Options.CM_CUSTOM_NOTIFICATION_BEHAVIOUR);
			}

			// Adds this module's event lists to the shared collection before the config bytes are
			// stored; it does not touch the wrapper.
			insertSmokeDetectorReset(module.id, ref eventlists);

			// The block for id n starts at MODCONF_PARTSIZE * n + MODCONF_BEGIN. The array must be
			// long enough for the highest id, or the write throws IndexOutOfRangeException.
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN] = configWordsWrapper.words[0];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 1] = configWordsWrapper.words[1];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 2] = configWordsWrapper.words[2];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 3] = configWordsWrapper.words[3];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 4] = configWordsWrapper.words[4];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 5] = configWordsWrapper.words[5];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 6] = configWordsWrapper.words[6];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 7] = configWordsWrapper.words[7];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 8] = configWordsWrapper.words[8];
			jalbeTiaParameters[BulkEnums.MODCONF_PARTSIZE * module.id + BulkEnums.MODCONF_BEGIN + 9] = configWordsWrapper.words[9];

			groupTexts.Add("@" + module.id, module.commonValues[ConfigItems.MODULE.NAME].ToString());
		}

		/// <summary>
		/// Builds a chain of three entries, and the order matters. The first list holds the relay
		/// activation for this id. The second list calls into the first through events.GetIndex().
		/// The IOM entry then points at the second list through sub.GetIndex(). Each index is only
		/// known once its list has been created.
		/// </summary>
		private static void insertSmokeDetectorReset(byte id, ref List<EventList> eventlists)
		{
			EventList events = ListHelper.getnewEventList(ref eventlists, null);
			events.addEntry(new Entry(Entry.Functions.ACTIVATE_VENTILATION_RELAIS_CM,
				new List<Parameter> { new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16Word, (ushort)0), new Parameter(ParamTypeEnum.U16List, new ushort[] { id }) }, new ushort[0]));

			EventList sub = ListHelper.getnewEventList(ref eventlists,
				new List<Entry> { new Entry(Entry.Functions.CALL_EVENTLIST,
					new List<Parameter> { new Parameter(ParamTypeEnum.U16List, new ushort[] { 248 }) }, new ushort[] { 0, 0, 0, 0, (ushort)events.GetIndex() }) });

			ListHelper.getNewIOMEntry(16, new ushort[] { id }, new ushort[] { (ushort)sub.GetIndex(), 0 }, ref eventlists);
		}
	}
}
