using System.Collections.Generic;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.ManagerLayer.Models.Modules;

namespace JALBETIA.HardwareLayer
{
    /// <summary>
    /// A connected control unit, real (BulkConnection) or emulated (EmulatorDevice).
    /// </summary>
    public interface IAuDevice
    {
        void clearLog(int v, byte canId);

        void firmwareUpdate(byte canId, byte moduleId, StandardModuleModel.ModuleType moduleType);

        byte getCanId();

        byte getCanIdsCount();

        BulkEnums.EMBMode getEMBMode(byte canId);

        Dictionary<ConfigItems.MODULE, int[]> getRealTimeModBusAdresses(StandardModuleModel.ModuleType type);

        object getRealTimeModBusValue(byte canId, byte moduleId, ConfigItems.MODULE key, int[] value);

        void identifyModule(byte canId, byte moduleId, StandardModuleModel.ModuleType type);

        bool isFirmwareOld();

        List<string> readCompleteRTLog(byte canId);

        Dictionary<byte, Configuration> readConfigurations(bool onlyLocal);

        long readHardwareClock(byte canId);

        uint readMaintenanceDate(byte canId);

        List<string> readRTLog(byte canId);

        bool resetFactorySetting(byte canId, List<StandardModuleModel> modules);

        void resetRelais(byte canId, byte moduleId);

        void restart(byte canId);

        ushort teachIntelligentDriveModuleNew(byte canId, byte moduleId);

        /// <summary>
        /// AuDeviceManager calls this before loading configurations and at the start of its error
        /// handling.
        /// </summary>
        void trySemaphoreRelease();

        /// <summary>
        /// forceOnLocal together with forcedCanId is used by the command-line forced write.
        /// onlyParams comes from saveConfigurations.
        /// </summary>
        bool writeConfigurations(Dictionary<byte, Configuration> configurations, bool onlyParams = false, bool forceOnLocal = false, byte forcedCanId = 0);

        void writeHardwareClock(long datetime);

        void writeMaintenanceDate(byte canId, long newDate);
    }
}
