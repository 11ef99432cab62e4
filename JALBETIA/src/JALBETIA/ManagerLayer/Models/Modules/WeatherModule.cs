/*
 * Models the weather module. The constructor sets the module type to WM itself, since it takes no
 * type argument. It stores default settings for the wind and rain sensors, the three thresholds
 * and the switching delays, and registers one rain sensor and one wind sensor. It then fills
 * mLiveValues with placeholder display strings grouped by rain, wind direction, wind strength and
 * LEDs.
 */
using System.Collections.Generic;
using JALBETIA.ManagerLayer.Models.Sensors;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer.Models.Modules
{
  [System.Serializable]
  public class WeatherModule : StandardModuleModel
  {
    public WeatherModule(string name, byte id, byte canId,
      Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>> liveData = null)
      : base(name, id, canId, liveData)
    {
      mType = ModuleType.WM;

      mSpecificValues.Add(ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE, true);
      mSpecificValues.Add(ConfigItems.MODULE.WM_WIND_SENSOR_MODE, 1);
      mSpecificValues.Add(ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE, true);
      mSpecificValues.Add(ConfigItems.MODULE.WM_RAIN_SENSOR_MODE, 1);
      mSpecificValues.Add(ConfigItems.MODULE.WM_USE_WIND_DIRECTION_INDICATOR, false);
      // The thresholds are decimals, falling from high 8 through middle 6 to lower 4; the
      // selection index and the two delays are plain ints.
      mSpecificValues.Add(ConfigItems.MODULE.WM_HIGH_THRESHOLD, 8M);
      mSpecificValues.Add(ConfigItems.MODULE.WM_MIDDLE_THRESHOLD, 6M);
      mSpecificValues.Add(ConfigItems.MODULE.WM_LOWER_THRESHOLD, 4M);
      mSpecificValues.Add(ConfigItems.MODULE.WM_THRESHOLD_SELECTED, 1);
      mSpecificValues.Add(ConfigItems.MODULE.WM_SWITCH_ON_DELAY, 20);
      mSpecificValues.Add(ConfigItems.MODULE.WM_SWITCH_OFF_DELAY, 1200);

      // RainSensor reports the WEATHER event group and the RAIN sensor type.
      mSensors.Add(new RainSensor(this));
      mSensors.Add(new WindSensor(this));

      // Every placeholder is text, including the threshold "5 m/s", so readers of these entries
      // get strings.
      mLiveValues = new Dictionary<string, Dictionary<ConfigItems.MODULE, dynamic>>
      {
        {
          "_RAIN_SENSOR",
          new Dictionary<ConfigItems.MODULE, dynamic>()
          { { ConfigItems.MODULE.WM_RAIN, strings._NA } }
        },
        {
          "_WIND_DIRECTION",
          new Dictionary<ConfigItems.MODULE, dynamic>()
          {
            { ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION, "NO" },
            { ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION, "N" }
          }
        },
        {
          "_WIND_STRENGTH",
          new Dictionary<ConfigItems.MODULE, dynamic>()
          {
            { ConfigItems.MODULE.WM_THRESHOLD, "5 m/s" },
            { ConfigItems.MODULE.WM_WIND_FORCE, strings._NA }
          }
        },
        {
          "_LEDS",
          new Dictionary<ConfigItems.MODULE, dynamic>()
          {
            { ConfigItems.MODULE.WM_OPERATION, strings._NA },
            { ConfigItems.MODULE.WM_ERROR, strings._NA },
            { ConfigItems.MODULE.WM_WIND_LED, strings._NA },
            { ConfigItems.MODULE.WM_RAIN_LED, strings._NA }
          }
        }
      };
    }
  }
}
