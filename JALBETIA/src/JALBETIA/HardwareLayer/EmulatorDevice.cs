/*
 * Implements IAuDevice without real hardware so the application can run against emulated control
 * units. The only state is the configuration dictionary handed to the constructor, which
 * readConfigurations returns and getCanIdsCount counts. Other read methods return fixed values,
 * empty collections or the current time. Write, reset and update methods either do nothing or
 * report success without changing the stored configurations.
 */
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.HardwareLayer.Bulk;
using System.Collections.Generic;

namespace JALBETIA.HardwareLayer
{
    public class EmulatorDevice : IAuDevice
    {
	    /// <summary>
	    /// Keyed by CAN id; the constructor replaces this initial empty dictionary with the
	    /// caller's own instance.
	    /// </summary>
	    private Dictionary<byte, Configuration> mConfigs = new Dictionary<byte, Configuration>();

	    public EmulatorDevice(Dictionary<byte, Configuration> configs)
	    {
		    // Stores the reference, so later changes the caller makes to the dictionary are
		    // visible through this device.
		    this.mConfigs = configs;
	    }

	    public void clearLog(int v, byte canId)
	    {
	    }

	    public void disconnect()
	    {
	    }

	    public void firmwareUpdate(byte canId, byte moduleId, StandardModuleModel.ModuleType moduleType)
	    {
	    }

	    public byte getCanId()
	    {
		    // Always reports CAN id 0, whatever configurations are held.
		    return 0;
	    }

	    public byte getCanIdsCount()
	    {
		    // The cast to byte wraps counts above 255, so 256 configurations would report 0.
		    return (byte)this.mConfigs.Count;
	    }

	    public BulkEnums.USBConnectionStates getConnectionState()
	    {
		    return BulkEnums.USBConnectionStates.Connection_OK;
	    }

	    public BulkEnums.EMBMode getEMBMode(byte canId)
	    {
		    // Every CAN id is reported as being in configuration mode.
		    return BulkEnums.EMBMode.EMBMode_Konfig;
	    }

	    public Dictionary<MODULE, int[]> getRealTimeModBusAdresses(StandardModuleModel.ModuleType type)
	    {
		    return new Dictionary<MODULE, int[]>();
	    }

	    public object getRealTimeModBusValue(byte canId, byte id, MODULE key, int[] value)
	    {
		    return 0;
	    }

	    public void identifyModule(byte canId, byte moduleId, StandardModuleModel.ModuleType type)
	    {
	    }

	    public bool isFirmwareOld()
	    {
		    return false;
	    }

	    public List<string> readCompleteRTLog(byte CanId)
	    {
		    return new List<string>();
	    }

	    public Dictionary<byte, Configuration> readConfigurations(bool onlyLocal)
	    {
		    // onlyLocal is ignored and the same dictionary instance is returned, so callers that
		    // modify it change the emulator's state.
		    return this.mConfigs;
	    }

	    public long readHardwareClock(byte canId)
	    {
		    // The host's current time from Configurator stands in for the device clock, whatever
		    // canId is given.
		    return Configurator.getCurrentDateTime(true);
	    }

	    public uint readMaintenanceDate(byte canId)
	    {
		    return 0u;
	    }

	    public List<string> readRTLog(byte CanId)
	    {
		    return new List<string>();
	    }

	    public bool resetFactorySetting(byte canId, List<StandardModuleModel> modules)
	    {
		    return true;
	    }

	    public void resetRelais(byte canId, byte moduleId)
	    {
	    }

	    public void restart(byte canId)
	    {
	    }

	    public ushort teachIntelligentDriveModuleNew(byte canId, byte id)
	    {
		    return 0;
	    }

	    public void trySemaphoreRelease()
	    {
	    }

	    public bool writeConfiguration(Configuration newConfiguration, bool onlyParams = false)
	    {
		    // Reports success but does not store newConfiguration, so readConfigurations keeps
		    // returning the configurations given at construction.
		    return true;
	    }

	    public bool writeConfigurations(Dictionary<byte, Configuration> configurations, bool onlyParams, bool forceOnLocal = false, byte forcedCanId = 0)
	    {
		    return true;
	    }

	    public void writeHardwareClock(long datetime)
	    {
	    }

	    public void writeMaintenanceDate(byte canId, long newDate)
	    {
	    }
    }
}
