using JALBETIA.HardwareLayer.Bulk.Models;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using System.Collections;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer.Bulk.Decompile
{
	internal class PM
	{
		internal static void decompile(PowerModule module, Dictionary<MODULE, object>[] moduleParameters, List<EventList> eventLists, Hashtable groupTexts)
		{
			// The array is indexed by module id, so the id must lie within its bounds; a null slot
			// means there are no stored parameters, and copying is skipped.
			bool flag = moduleParameters[(int)module.id] != null;
			if (flag)
			{
				foreach (KeyValuePair<MODULE, object> keyValuePair in moduleParameters[(int)module.id])
				{
					// Stored values overwrite existing keys, and the three derived settings
					// written below override any of the same keys.
					module.specificValues[keyValuePair.Key] = keyValuePair.Value;
				}
			}
			// This runs first and may remove entries from an event list, so the two readers below
			// see the list after that change.
			module.specificValues[MODULE.PM_AKKU_SURVEILLANCE] = PM.readBatterySurveillance(eventLists);
			module.specificValues[MODULE.PM_POWER_SURVEILLANCE] = PM.readPowerSurveillance(eventLists);
			module.specificValues[MODULE.PM_POWER_FAIL_DELAY_TIME] = PM.readPowerFailDelay(eventLists);
			// The "@" key takes precedence; if it exists but holds no string, the name is left
			// unchanged and the "M" key is not tried. For id 3, "@3" is checked before "M3".
			bool flag3 = groupTexts.ContainsKey("@" + module.id);
			if (flag3)
			{
				string text = groupTexts["@" + module.id] as string;
				bool flag4 = text != null;
				if (flag4)
				{
					module.commonValues[MODULE.NAME] = text;
				}
			}
			else
			{
				bool flag5 = groupTexts.ContainsKey("M" + module.id);
				if (flag5)
				{
					string text2 = groupTexts["M" + module.id] as string;
					bool flag6 = text2 != null;
					if (flag6)
					{
						module.commonValues[MODULE.NAME] = text2;
					}
				}
			}
		}

		/// <summary>
		/// Only eventLists[0] is scanned, which throws if the list is empty. The first matching
		/// entry's first event-list reference picks the returned list; null means no entry matched.
		/// </summary>
		private static EventList findPMList(List<EventList> eventLists)
		{
			EventList eventList = eventLists[0];
			for (int i = 0; i < eventList.getEntries().Count; i++)
			{
				Entry entry = eventList.GetEintrag(i);
				// Conditions are ordered so that each cast runs only after its parameter count and
				// type have been checked: function 0, two parameters, a U16 equal to 32, then a
				// U16List whose first element is 249.
				bool flag = entry.GetFunktionAsInt() == 0 && entry.GetParams().Count == 2 && entry.GetParam(0).GetType() == ParamTypeEnum.U16 && entry.GetParam(1).GetType() == ParamTypeEnum.U16List && (ushort)entry.GetParam(0).GetValue() == 32 && ((ushort[])entry.GetParam(1).GetValue())[0] == 249;
				if (flag)
				{
					ushort eventList2 = entry.GetEreignisListe()[0];
					return ListHelper.getEventListByIndex(eventList2, eventLists);
				}
			}
			return null;
		}

		private static bool isAlleAuf(List<EventList> eventLists)
		{
			bool result = false;
			EventList eventListByFunction = ListHelper.getEventListByFunction(Models.Entry.Functions.PM_MAINSFAIL, eventLists);
			// Needs the found list to begin with PM_MAINSFAIL, then is true if any entry has
			// function 5 and first parameter 4; there is no break, so every entry is visited.
			bool flag = eventListByFunction != null && eventListByFunction.GetEintrag(0).GetFunktion() == Models.Entry.Functions.PM_MAINSFAIL;
			if (flag)
			{
				foreach (Entry entry in eventListByFunction.getEntries())
				{
					bool flag2 = entry.GetFunktionAsInt() == 5 && (ushort)entry.GetParam(0).GetValue() == 4;
					if (flag2)
					{
						result = true;
					}
				}
			}
			return result;
		}

		private static bool isAlleAufErlauben(List<EventList> eventLists)
		{
			bool result = false;
			EventList eventListByFunction = ListHelper.getEventListByFunction(Models.Entry.Functions.BLACKLIST_MODUL, eventLists);
			bool flag = eventListByFunction != null && eventListByFunction.ContriansFkt(Models.Entry.Functions.BLACKLIST_MODUL);
			if (flag)
			{
				Entry entry = eventListByFunction.Get1stFktEintrag(Models.Entry.Functions.BLACKLIST_MODUL);
				// Reads the high byte of the first parameter: 0x0105 masks to 0x0100 and shifts to
				// 1, giving true here, while 0x0205 gives 2, which isAlleZuErlauben accepts
				// instead.
				bool flag2 = (((ushort)entry.GetParam(0).GetValue() & 65280) >> 8) == 1;
				if (flag2)
				{
					result = true;
				}
			}
			return result;
		}

		private static bool isAlleZu(List<EventList> eventLists)
		{
			bool result = false;
			EventList eventListByFunction = ListHelper.getEventListByFunction(Models.Entry.Functions.PM_MAINSFAIL, eventLists);
			bool flag = eventListByFunction != null && eventListByFunction.ContriansFkt(Models.Entry.Functions.PM_MAINSFAIL);
			if (flag)
			{
				foreach (Entry entry in eventListByFunction.getEntries())
				{
					// The first DM_LUEFTUNG entry whose first parameter is 5 ends the scan with
					// true.
					bool flag2 = entry.GetFunktion() == Models.Entry.Functions.DM_LUEFTUNG && (ushort)entry.GetParam(0).GetValue() == 5;
					if (flag2)
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		private static bool isAlleZuErlauben(List<EventList> eventLists)
		{
			bool result = false;
			EventList eventListByFunction = ListHelper.getEventListByFunction(Models.Entry.Functions.BLACKLIST_MODUL, eventLists);
			bool flag = eventListByFunction != null && eventListByFunction.ContriansFkt(Models.Entry.Functions.BLACKLIST_MODUL);
			if (flag)
			{
				Entry entry = eventListByFunction.Get1stFktEintrag(Models.Entry.Functions.BLACKLIST_MODUL);
				bool flag2 = (((ushort)entry.GetParam(0).GetValue() & 65280) >> 8) == 2;
				if (flag2)
				{
					result = true;
				}
			}
			return result;
		}

		private static bool isLueftZulassen(List<EventList> eventLists)
		{
			bool result = false;
			EventList eventListByFunction = ListHelper.getEventListByFunction(Models.Entry.Functions.PM_FAULT_MAINS_REMOVE, eventLists);
			// True only when the list begins with and contains PM_FAULT_MAINS_REMOVE; no
			// parameters are examined.
			bool flag = eventListByFunction != null && eventListByFunction.GetEintrag(0).GetFunktion() == Models.Entry.Functions.PM_FAULT_MAINS_REMOVE && eventListByFunction.ContriansFkt(Models.Entry.Functions.PM_FAULT_MAINS_REMOVE);
			if (flag)
			{
				result = true;
			}
			return result;
		}

		private static Surveillance readBatterySurveillance(List<EventList> eventLists)
		{
			EventList eventList = PM.findPMList(eventLists);
			// The found list's first entry must have function 20; its reference at position 2
			// names the battery list. Any failed step falls through to SHOW_FAILURE.
			bool flag = eventList != null && eventList.GetEintrag(0).GetFunktionAsInt() == 20;
			Surveillance result;
			if (flag)
			{
				EventList eventListByIndex = ListHelper.getEventListByIndex(eventList.GetEintrag(0).GetEreignisListe()[2], eventLists);
				bool flag2 = eventListByIndex.getEntries().Count == 0;
				if (flag2)
				{
					result = Surveillance.OFF;
					return result;
				}
				else
				{
					// Parameter 1 maps to close and parameter 0 to open; an entry with any other
					// value is dropped so the next pass reaches a later DM_LUEFTUNG entry.
					while (eventListByIndex.ContriansFkt(Models.Entry.Functions.DM_LUEFTUNG))
					{
						Entry entry = eventListByIndex.Get1stFktEintrag(Models.Entry.Functions.DM_LUEFTUNG);
						bool flag3 = (ushort)entry.GetParam(0).GetValue() == 1;
						if (flag3)
						{
							// Before returning, the entry at position 1 of the battery list is
							// removed, so later readers of that list see it shortened.
							eventListByIndex.RemoveEintragAt(1);
							result = Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS;
							return result;
						}
						bool flag4 = (ushort)entry.GetParam(0).GetValue() == 0;
						if (flag4)
						{
							eventListByIndex.RemoveEintragAt(1);
							result = Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS;
							return result;
						}
						eventListByIndex.RemoveEintrag(entry);
					}
				}
			}
			result = Surveillance.SHOW_FAILURE;
			return result;
		}

		private static int readPowerFailDelay(List<EventList> eventLists)
		{
			EventList eventList = PM.findPMList(eventLists);
			bool flag = eventList != null && eventList.GetEintrag(0).GetFunktionAsInt() == 20;
			if (flag)
			{
				// Position 1 of the same first entry names the delay list; the second parameter of
				// its first SET_TMR entry is returned, so 300 yields 300, and 0 is returned when
				// any step is missing.
				EventList eventListByIndex = ListHelper.getEventListByIndex(eventList.GetEintrag(0).GetEreignisListe()[1], eventLists);
				bool flag2 = eventListByIndex.getEntries().Count > 0;
				if (flag2)
				{
					bool flag3 = eventListByIndex.Get1stFktEintrag(Models.Entry.Functions.SET_TMR) != null;
					if (flag3)
					{
						return (int)((ushort)eventListByIndex.Get1stFktEintrag(Models.Entry.Functions.SET_TMR).GetParam(1).GetValue());
					}
				}
			}
			return 0;
		}

		private static Surveillance readPowerSurveillance(List<EventList> eventLists)
		{
			// Predicates are tried in priority order, and the first true one decides. If a
			// mains-fail list holds both a DM_LUEFTUNG entry with 5 and a function-5 entry with 4,
			// the result is close windows; POWER_SAVING_MODE is the default.
			bool flag = PM.isAlleZu(eventLists);
			Surveillance result;
			if (flag)
			{
				result = Surveillance.SHOW_FAILURE_AND_CLOSE_WINDOWS;
			}
			else
			{
				bool flag2 = PM.isAlleAuf(eventLists);
				if (flag2)
				{
					result = Surveillance.SHOW_FAILURE_AND_OPEN_WINDOWS;
				}
				else
				{
					bool flag3 = PM.isLueftZulassen(eventLists);
					if (flag3)
					{
						result = Surveillance.ALLOW_VENT;
					}
					else
					{
						bool flag4 = PM.isAlleAufErlauben(eventLists);
						if (flag4)
						{
							result = Surveillance.ALLOW_VENT_OPEN;
						}
						else
						{
							bool flag5 = PM.isAlleZuErlauben(eventLists);
							if (flag5)
							{
								result = Surveillance.ALLOW_VENT_CLOSE;
							}
							else
							{
								result = Surveillance.POWER_SAVING_MODE;
							}
						}
					}
				}
			}
			return result;
		}
	}
}
