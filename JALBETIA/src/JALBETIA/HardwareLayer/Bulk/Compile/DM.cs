/*
 * Turns the settings of one DriveModule into a ten-byte module configuration block and writes it
 * into the shared parameter array at the slot for the module's id. compile first moves the two
 * delay values that are not packed into the block into moduleParameters[module.id]. It then fills
 * the wrapper from the operation mode, the off delay, the wind direction, the switch mode and both
 * notification contacts. Finally it copies the ten bytes out and registers the module name in
 * groupTexts, where a repeated id makes Hashtable.Add throw.
 */
using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
namespace JALBETIA.HardwareLayer.Bulk.Compile
{
	/// <summary>
	/// Holds only a static compile method; it is never instantiated in the code shown.
	/// </summary>
	internal class DM
	{
		internal static void compile(DriveModule module, ref byte[] jalbeTiaParameters, ref Dictionary<ConfigItems.MODULE, object>[] moduleParameters, ref Hashtable groupTexts)
		{
			// Replaces any earlier dictionary for this id, so only the values from the latest
			// compile remain.
			moduleParameters[module.id] = new Dictionary<ConfigItems.MODULE, object>();
			Decompile.ConfigWordsWrapper configWordsWrapper = new Decompile.ConfigWordsWrapper(new byte[10], Adresses.configWordsReference);

			// Only DM_ON_DELAY and DM_TURN_DELAY are kept here; every other key in specificValues
			// is either packed into the bytes below or ignored.
			foreach (KeyValuePair<ConfigItems.MODULE, object> parameters in module.specificValues)
			{
				var key = parameters.Key;
				if (key == ConfigItems.MODULE.DM_ON_DELAY
						 || key == ConfigItems.MODULE.DM_TURN_DELAY)
				{
					moduleParameters[module.id][parameters.Key] = parameters.Value;
				}
			}

			// Mode values other than 0, 1 and 2 set no mode option and leave words 2–5 at zero.
			// Convert.ToUInt16 throws OverflowException for negative values or values above 65535.
			switch (Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_OPERATION_MODE]))
			{
				case 0:
					if ((bool)module.specificValues[ConfigItems.MODULE.DM_USE_VENT_RUNTIME])
					{
						configWordsWrapper.setValue(Adresses.Options.DM_MODE_TIMED);
						// 16-bit values are stored low byte first: a runtime of 300 (0x012C) gives
						// words[2] = 0x2C and words[3] = 0x01.
						configWordsWrapper.words[3] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_VENT_RUNTIME]) >> 8);
						configWordsWrapper.words[2] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_VENT_RUNTIME]) & 0xff);
					}

					// In mode 0 both options can be active together, because runtime uses words
					// 2–3 and duration uses words 4–5.
					if ((bool)module.specificValues[ConfigItems.MODULE.DM_USE_VENT_DURATION])
					{
						configWordsWrapper.setValue(Adresses.Options.DM_MODE_AUTO_CLOSE);
						configWordsWrapper.words[5] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_VENT_DURATION]) >> 8);
						configWordsWrapper.words[4] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_VENT_DURATION]) & 0xff);
					}
					break;
				case 1:
					configWordsWrapper.setValue(Adresses.Options.DM_MODE_MAGNET);
					break;
				case 2:
					configWordsWrapper.setValue(Adresses.Options.DM_MODE_GAS);
					// Gas mode reuses words 2–3, the same bytes mode 0 uses for the runtime.
					configWordsWrapper.words[3] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_DGB_DURATION]) >> 8);
					configWordsWrapper.words[2] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_DGB_DURATION]) & 0xff);
					break;
			}

			// Written in every mode, in the same low-byte-first order as the values above.
			configWordsWrapper.words[7] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_OFF_DELAY]) >> 8);
			configWordsWrapper.words[6] = (byte)(Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_OFF_DELAY]) & 0xff);

			// The cast keeps only the low 8 bits, so a value of 256 or more wraps around (for
			// example 260 becomes 4).
			configWordsWrapper.words[8] = (byte)Convert.ToUInt16(module.specificValues[ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION]);

			// As with the mode flags, the deadman flags take precedence and the sustain-with-stop
			// flags are then not read.
			if ((bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN] || (bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN])
			{
				configWordsWrapper.setValue(Adresses.Options.SWITCH_MODE);

				if ((bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_OPEN_OPTION);
				}

				if ((bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_CLOSE_OPTION);
				}
			}
			else
			{
				if ((bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_OPEN_OPTION);
				}

				if ((bool)module.specificValues[ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP])
				{
					configWordsWrapper.setValue(Adresses.Options.SWITCH_CLOSE_OPTION);
				}
			}

			// The stored value must be a DriveModule.NotContactOption, or the cast throws. The
			// combined open-and-close choice sets both options.
			switch (((DriveModule.NotContactOption)module.specificValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1]).value)
			{
				case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN);
					break;

				case DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE);
					break;

				case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_CLOSE);
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_1_OPEN);
					break;

				case DriveModule.NotContactOption.Value.END_POS_OPEN:
					//nichts konfigurieren, standard
					break;

				case DriveModule.NotContactOption.Value.END_POS_CLOSE:
					//nichts konfigurieren, standard
					break;

				case DriveModule.NotContactOption.Value.RM6_CONTACT:
					//noch nicht unterstützt
					break;
			}

			// Same mapping as contact 1, applied to the contact 2 options.
			switch (((DriveModule.NotContactOption)module.specificValues[ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2]).value)
			{
				case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN);
					break;

				case DriveModule.NotContactOption.Value.LOCK_SIG_CLOSE:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE);
					break;

				case DriveModule.NotContactOption.Value.LOCK_SIG_OPEN_AND_CLOSE:
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_CLOSE);
					configWordsWrapper.setValue(Adresses.Options.DM_NOTIFICATION_CONTACT_2_OPEN);
					break;

				case DriveModule.NotContactOption.Value.END_POS_OPEN:
					//nichts konfigurieren, standard
					break;

				case DriveModule.NotContactOption.Value.END_POS_CLOSE:
					//nichts konfigurieren, standard
					break;

				case DriveModule.NotContactOption.Value.RM6_CONTACT:
					//noch nicht unterstützt
					break;
			}
			

			// Same slot layout as the other module compilers: id n starts at MODCONF_PARTSIZE * n
			// + MODCONF_BEGIN.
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
	}
}
