/*
 * Coordinates one connected control unit for the rest of the program. Hardware listeners report a
 * found device, which becomes mConnectedDevice, and hardware events from the listeners and from
 * this class are passed on to every registered receiver. loadConfigurations moves configurations
 * from the device into ModuleManager, EventGroupManager and the per-CAN-ID operation parameters.
 * getConfigurations and saveConfigurations take them back out, and saveConfigurations restarts the
 * units after writing. A background refresher polls real-time Modbus values into LiveDataCacher,
 * and it is stopped through a shared flag before log clears, firmware updates and listener
 * restarts. The static helpers each open their own bulk connection, write or reset, and report
 * only to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using JALBETIA.HardwareLayer;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.Resources.Languages;

namespace JALBETIA.ManagerLayer
{   
    /// <summary>
    /// Implements IAuEventsReceiver so that listeners can call back into it, and it also handles UI
    /// events in uiEventHappened.
    /// </summary>
    public class AuDeviceManager : IAuEventsReceiver
    {
        /// <summary>
        /// eventHappened notifies these receivers in registration order. The public getter returns
        /// this same list, so callers change it directly.
        /// </summary>
        private readonly List<IAuEventsReceiver> mAuEventsReceiver = new List<IAuEventsReceiver>();

        /// <summary>
        /// Set only when a listener reports CONTROL_UNIT_FOUND. Most instance methods use it
        /// without a null check, so they need a found device first (see isHardwareConnected).
        /// </summary>
        private IAuDevice mConnectedDevice;
        /// <summary>
        /// addEmulatorListener adds an EmulatorListener only when none is present yet, while
        /// startListeners appends a new BulkDeviceListener on every call.
        /// </summary>
        private readonly List<TorteDexListener> mHardwareListener = new List<TorteDexListener>();
        /// <summary>
        /// When false, startLiveDataRefresher does nothing.
        /// </summary>
        private bool mGatherLiveData;
        /// <summary>
        /// The refresher thread sets this at the start of each pass and clears it when it leaves
        /// because of the stop flag.
        /// </summary>
        private bool mIsLiveDataRefresherRunning;
        private Thread mLiveDataRefresherThread;

        /// <summary>
        /// Raw operation-parameter bytes per CAN ID. loadConfigurations rebuilds it and fills it
        /// only for configurations whose password check passed. getConfigurations and
        /// setPasswordFor index it directly, so a CAN ID missing here throws KeyNotFoundException.
        /// </summary>
        private Dictionary<byte, byte[]> mOperationParameters = new Dictionary<byte, byte[]>();
        /// <summary>
        /// Passed to the device's readConfigurations. loadConfigurationsInThread can switch it on,
        /// but nothing in this class switches it off again.
        /// </summary>
        private bool mOnlyLocal;
        /// <summary>
        /// Stop request that the refresher thread checks before every CAN ID, module and address.
        /// stopLiveDataRefresher sets it and startLiveDataRefresher clears it.
        /// </summary>
        private bool mStopLiveDataRefresher;

        public AuDeviceManager(bool onlyLocal, bool gatherLiveData)
        {
            mOnlyLocal = onlyLocal;
            mGatherLiveData = gatherLiveData;
        }


        public List<IAuEventsReceiver> eventsReceivers
        {
            get { return mAuEventsReceiver; }
        }

        public List<TorteDexListener> hardwareListeners
        {
            get { return mHardwareListener; }
        }

        public bool isLiveDataRefresherRunning
        {
            get { return mIsLiveDataRefresherRunning; }
        }

        /// <summary>
        /// The scan makes repeated calls add no second emulator.
        /// </summary>
        public void addEmulatorListener()
        {
            var isEmulatorStarted = false;
            foreach (var item in mHardwareListener)
                if (item is EmulatorListener)
                    isEmulatorStarted = true;

            if (!isEmulatorStarted)
                mHardwareListener.Add(new EmulatorListener(this));
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls are left out of builds without the DEBUG symbol,
        /// so there the ref argument keeps the value it had.
        /// </summary>
        [Conditional("DEBUG")]
        public void getHardwareListeners(ref List<TorteDexListener> listeners)
        {
            listeners = mHardwareListener;
        }

        /// <summary>
        /// Entry point for the hardware layer and for this class's own status messages. It only
        /// fans the event out to the receivers.
        /// </summary>
        public void hardwareEventHappened(AuEvents.HardwareEvents auEvent, string message = "", bool value = false)
        {
            eventHappened(auEvent, message, value);
        }

        /// <summary>
        /// On CONTROL_UNIT_FOUND the sender's device is stored before the receivers hear of it, so
        /// a receiver reacting to the event can already use this manager's device methods. Other
        /// events leave the stored device unchanged.
        /// </summary>
        public void hardwareListenerEventHappened(AuEvents.HardwareEvents auEvent, TorteDexListener sender)
        {
            if (auEvent == AuEvents.HardwareEvents.CONTROL_UNIT_FOUND)
                mConnectedDevice = sender.device;

            eventHappened(auEvent);
        }

        public bool isHardwareConnected()
        {
            return mConnectedDevice != null;
        }

        /// <summary>
        /// Returns at once. Results arrive later as CONFIGURATION_LOADED or as error events from
        /// the new foreground thread. Passing true sets mOnlyLocal for good, and false keeps its
        /// current value.
        /// </summary>
        public void loadConfigurationsInThread(bool onlyLocal = false)
        {
            if (onlyLocal)
                mOnlyLocal = true;

            new Thread(() => { loadConfigurations(); }).Start();
        }

        public void registerAuEventsReceiver(IAuEventsReceiver configurator)
        {
            mAuEventsReceiver.Add(configurator);
        }

        /// <summary>
        /// Restarts only the given CAN ID, with no wait and no listener restart.
        /// </summary>
        public void restartDevice(byte canId)
        {
            mConnectedDevice.restart(canId);
        }

        /// <summary>
        /// Restarts the connected unit's own CAN ID and blocks the caller for about four seconds.
        /// It then announces DEVICE_REBOOTED and starts the listeners again so they can find the
        /// unit once more.
        /// </summary>
        public void restartDevice()
        {
            mConnectedDevice.restart(mConnectedDevice.getCanId());

            //if device restarts it holds the usb for some seconds
            Thread.Sleep(4000);

            eventHappened(AuEvents.HardwareEvents.DEVICE_REBOOTED);

            restartListeners();
        }

        /// <summary>
        /// Starts each listener again, then stops the refresher. Once a refresher thread has ever
        /// been created, this blocks until that thread has ended.
        /// </summary>
        public void restartListeners()
        {
            foreach (var item in mHardwareListener)
                item.start();

            stopLiveDataRefresher();
        }

        /// <summary>
        /// Writes only when the unit reports configuration mode. Any other mode, including Unknown
        /// when reading the mode throws, restarts the device and returns false. After writing,
        /// every other CAN ID from 1 to the count is restarted, then the connected one. Example:
        /// with a count of 3 and connected ID 2, it restarts 1 and 3, then calls restartDevice for
        /// 2.
        /// </summary>
        public bool saveConfigurations(Dictionary<byte, Configuration> configurations, bool onlyParams = false)
        {
            var embMode = BulkEnums.EMBMode.EMBMode_Unknown;
            try
            {
                embMode = mConnectedDevice.getEMBMode(mConnectedDevice.getCanId());
            }
            catch (Exception e)
            {
                errorHandling(e);
            }

            if (embMode != BulkEnums.EMBMode.EMBMode_Konfig)
            {
                restartDevice();

                return false;
            }

            byte canCount = 0;
            try
            {
                canCount = mConnectedDevice.getCanIdsCount();
            }
            catch (Exception e)
            {
                errorHandling(e);
            }
            // A failed or zero count is treated as one unit, so only the connected unit is
            // restarted.
            if (canCount == 0)
                canCount = 1;

            // Not inside a try block, so a failed write throws to the caller before any restart.
            mConnectedDevice.writeConfigurations(configurations, onlyParams);

            if (canCount > 1)
                for (byte i = 1; i <= canCount; i++)
                    if (i != mConnectedDevice.getCanId())
                        restartDevice(i);

            restartDevice();


            return true;
        }

        /// <summary>
        /// The emulator is added for every license level except View.
        /// </summary>
        public void startListeners()
        {
            if (ProductRegistration.SerialCode.getLicenseLevel() != ProductRegistration.LicenseLevel.View)
                addEmulatorListener();


            mHardwareListener.Add(new BulkDeviceListener(this));
        }

        /// <summary>
        /// The refresher thread walks every CAN ID from ModuleManager. For each module it reads
        /// each real-time Modbus address listed for the module's type, stores the value in
        /// LiveDataCacher, and sleeps 500 ms after each full pass.
        /// </summary>
        public void startLiveDataRefresher()
        {
            if (mGatherLiveData)
            {
                mStopLiveDataRefresher = false;
                mLiveDataRefresherThread = new Thread(() =>
                {
                    // A background thread does not keep the process alive when the application
                    // exits.
                    Thread.CurrentThread.IsBackground = true;
                    while (true)
                    {
                        if (mStopLiveDataRefresher)
                        {
                            mIsLiveDataRefresherRunning = false;
                            return;
                        }

                        mIsLiveDataRefresherRunning = true;

                        foreach (var canId in ModuleManager.getInstance().getAllCanIds())
                        {
                            if (mStopLiveDataRefresher)
                            {
                                mIsLiveDataRefresherRunning = false;
                                return;
                            }

                            try
                            {
                                // CAN IDs that have no module models are skipped.
                                if (!ModuleManager.getInstance().moduleModels.ContainsKey(canId))
                                    continue;


                                // If the module list is null, ?.Count yields null, the comparison
                                // is false and the loop ends at once.
                                for (var i = 0; i < ModuleManager.getInstance().moduleModels[canId]?.Count; i++)
                                {
                                    if (mStopLiveDataRefresher)
                                    {
                                        mIsLiveDataRefresherRunning = false;
                                        return;
                                    }

                                    var module = ModuleManager.getInstance().moduleModels[canId][i];
                                    // Each entry's Key is the address the value is stored under,
                                    // and its Value is passed unchanged to getRealTimeModBusValue.
                                    foreach (var modbusId in mConnectedDevice.getRealTimeModBusAdresses(module.type))
                                        try
                                        {
                                            if (mStopLiveDataRefresher)
                                            {
                                                mIsLiveDataRefresherRunning = false;
                                                return;
                                            }

                                            // The value is cached under the loop's CAN ID but read
                                            // with the module's own canId.
                                            LiveDataCacher.getInstance().updateData(canId, module.id, modbusId.Key,
                                                mConnectedDevice.getRealTimeModBusValue(module.canId, module.id,
                                                    modbusId.Key, modbusId.Value));
                                        }
                                        catch (Exception e)
                                        {
                                            errorHandling(e);

                                            // A failed device read goes through errorHandling and
                                            // ends the refresher thread completely. Only a new
                                            // call to startLiveDataRefresher resumes polling.
                                            return;
                                        }
                                }
                            }
                            catch
                            {
                                // Any other failure while handling a CAN ID skips on to the next
                                // CAN ID.
                                continue;
                            }
                        }

                        Thread.Sleep(500);
                    }
                });

                mLiveDataRefresherThread.Start();
                // Receivers get a NEW_STATUS message once the thread has been started.
                hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, strings._LIVE_DATA_REFRESHER_STARTED);
            }
        }

        /// <summary>
        /// The listeners stop on the calling thread, but the refresher stops on a separate thread,
        /// so stop can return before the refresher has ended.
        /// </summary>
        public void stop()
        {
            foreach (var item in mHardwareListener)
                item.stop();

            new Thread(() => { stopLiveDataRefresher(); }).Start();
        }

        /// <summary>
        /// Sets the stop flag and waits for the thread to end. The wait can last through one device
        /// read and the 500 ms sleep. Once any refresher thread has been created, both status
        /// messages are sent even if that thread ended long ago.
        /// </summary>
        public void stopLiveDataRefresher()
        {
            if (mLiveDataRefresherThread != null)
            {
                hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, strings._STOP_LIVE_DATA_REFREHSER);

                mStopLiveDataRefresher = true;
                // Waits by polling IsAlive over and over with no sleep.
                while (mLiveDataRefresherThread.IsAlive)
                {
                }


                hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, strings._LIVE_DATA_REFRESHER_STOPPED);
            }
        }

        /// <summary>
        /// Turns UI actions into device operations. Most cases cast value to StandardModuleModel.
        /// </summary>
        public void uiEventHappened(AuEvents.UiEvents auEvent, object value)
        {
            switch (auEvent)
            {
                case AuEvents.UiEvents.USER_PRESSED_CLEAR_LOG_MEMORY:
                    // Runs on its own thread. It stops the refresher, clears the log for the
                    // module's CAN ID, reads the log back into the logging view, and restarts the
                    // refresher even when clearing failed.
                    new Thread(() =>
                    {
                        stopLiveDataRefresher();
                        try
                        {
                            var module = value as StandardModuleModel;
                            if (module != null)
                            {
                                mConnectedDevice.clearLog(0, module.canId);

                                ModuleManager.getInstance()
                                    .moduleController.setViewValue(MODULE.MM_LOGGING_TEXT,
                                        mConnectedDevice.readRTLog(module.canId));
                            }
                        }
                        catch (Exception e)
                        {
                            errorHandling(e);
                        }

                        startLiveDataRefresher();
                    }).Start();
                    break;

                // Runs on the calling thread and updates only modules on the connected CAN ID.
                // Other CAN IDs are cancelled with a message. If the update fails, the refresher
                // is restarted and the exception message is sent as FIRMWARE_UPDATE_CANCLED.
                case AuEvents.UiEvents.USER_PRESSED_FIRMWARE_UPDATE:
                    StandardModuleModel module1 = value as StandardModuleModel;
                    if (module1 != null)
                    {
                        var connectedCan = mConnectedDevice.getCanId();
                        if (module1.canId != connectedCan)
                        {
                            hardwareEventHappened(AuEvents.HardwareEvents.FIRMWARE_UPDATE_CANCLED, strings._FIRMWARE_UPDATE_CANCLED_BECAUSE_CAN_ID_NOT_CONNECTED_CAN_ID);
                            return;
                        }

                        stopLiveDataRefresher();

                        try
                        {
                            mConnectedDevice.firmwareUpdate(module1.canId, module1.id, module1.type);
                        }
                        catch (Exception e)
                        {
                            startLiveDataRefresher();
                            hardwareEventHappened(AuEvents.HardwareEvents.FIRMWARE_UPDATE_CANCLED, e.Message);
                            return;
                        }
                    }
                    hardwareEventHappened(AuEvents.HardwareEvents.FIRMWARE_UPDATE_FINISHED, strings._FIRMWARE_UPDATE_FINISHED);
                    break;

                // Updates, one after another, every module of the same type in the configuration
                // for the given module's CAN ID. The first failure cancels the remaining modules.
                // getConfigurations needs stored operation parameters for every CAN ID that has
                // modules.
                case AuEvents.UiEvents.USER_PRESSED_ALL_FIRMWARE_UPDATE:
                    {
                        stopLiveDataRefresher();
                        var module2 = value as StandardModuleModel;
                        if (module2 != null)
                        {
                            foreach (var config in getConfigurations())
                            {
                                if (config.Key == module2.canId)
                                {
                                    foreach (var module in config.Value.modules)
                                    {
                                        if (module.type == module2.type)
                                            try
                                            {
                                                mConnectedDevice.firmwareUpdate(module.canId, module.id, module.type);
                                            }
                                            catch (Exception e)
                                            {
                                                startLiveDataRefresher();
                                                hardwareEventHappened(AuEvents.HardwareEvents.FIRMWARE_UPDATE_CANCLED, e.Message);
                                                return;
                                            }
                                    }
                                }
                            }
                        }
                        startLiveDataRefresher();

                        hardwareEventHappened(AuEvents.HardwareEvents.FIRMWARE_UPDATE_FINISHED, strings._FIRMWARE_UPDATE_FINISHED);
                        break;
                    }
                case AuEvents.UiEvents.USER_PRESSED_RESET_RELAIS:
                    {
                        StandardModuleModel module = value as StandardModuleModel;
                        mConnectedDevice.resetRelais(module.canId, module.id);
                        break;
                    }
                    case AuEvents.UiEvents.USER_PRESSED_IDENTIFY_MODULE:
                        {
                            StandardModuleModel module = value as StandardModuleModel;
                            mConnectedDevice.identifyModule(module.canId, module.id, module.type);
                            break;
                        }
                // The restart is relayed to every registered receiver with the same value. This
                // class restarts nothing itself here.
                case AuEvents.UiEvents.USER_PRESSED_RESTART:
                    foreach (var item in eventsReceivers)
                        item.uiEventHappened(auEvent, value);

                    break;

                // Nothing happens here for quit.
                case AuEvents.UiEvents.USER_PRESSED_QUIT:
                    break;
            }
        }

        /// <summary>
        /// Opens its own bulk connection that reports to the given receiver. It writes to the
        /// target CAN ID with the extra true flag and checks no password. An empty dictionary
        /// throws on purpose so that the failure branch runs. On success it restarts the connected
        /// unit's CAN ID.
        /// </summary>
        internal static void forceWriteConfiguration(Dictionary<byte, Configuration> configurations, byte canId, IAuEventsReceiver reciever)
        {
            var configurationSuccessfull = false;

            IAuDevice bulkConnection = null;


            try
            {
                bulkConnection = BulkDeviceListener.getBulkConnection(reciever);
                Console.WriteLine("Found Bulk Device");

                if (configurations.Count == 0)
                    throw new Exception();

                configurationSuccessfull = bulkConnection.writeConfigurations(configurations, false, true, canId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            // Both operands are plain bools, so & gives the same result as &&.
            if ((bulkConnection != null) & configurationSuccessfull)
            {
                Console.WriteLine("Configuration sucessful transfered");

                Console.WriteLine("Restarting device");
                bulkConnection.restart(bulkConnection.getCanId());
            }
            else
            {
                Console.WriteLine("Configuration transfer failed");
            }
        }

        internal static void openAndWriteConfiguration()
        {
            // If the dialog is cancelled, the empty path makes loadConfiguration open a second
            // dialog. The null password means any password check is asked for through a dialog.
            writeConfiguration(FileManager.openFile(), null);
        }

        /// <summary>
        /// Any failure is printed and gives an empty dictionary.
        /// </summary>
        internal static Dictionary<byte, Configuration> readConfigurations(bool onlyLocal = false)
        {
            try
            {
                IAuDevice bulkConnection = BulkDeviceListener.getBulkConnection();
                Console.WriteLine("Found Bulk Device");
                return bulkConnection.readConfigurations(onlyLocal);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            return new Dictionary<byte, Configuration>();
        }

        /// <summary>
        /// Reads the local configurations and resets the connected CAN ID only when it has no
        /// password or the given password is valid. If that CAN ID is missing from the result, the
        /// indexer throws and "factory reset failed" is printed.
        /// </summary>
        internal static void resetConnectedUnit(string password)
        {
            var resetSuccessfull = false;

            IAuDevice bulkConnection = null;

            byte canId = 0;

            try
            {
                bulkConnection = BulkDeviceListener.getBulkConnection();
                Console.WriteLine("Found Bulk Device");
                canId = bulkConnection.getCanId();
                var configurations = bulkConnection.readConfigurations(true);

                if (!Password.hasPassword(configurations[canId]) ||
                    Password.isPasswordValid(configurations[canId], password))
                    resetSuccessfull = bulkConnection.resetFactorySetting(canId, configurations[canId].modules);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            if ((bulkConnection != null) & resetSuccessfull)
            {
                Console.WriteLine("factory reset done");

                Console.WriteLine("Restarting device");
                bulkConnection.restart(canId);
            }
            else
            {
                Console.WriteLine("factory reset failed");
            }
        }

        internal static void writeConfiguration(string file, string password)
        {
            writeConfiguration(FileManager.loadConfiguration(file), password);
        }

        /// <summary>
        /// The password is checked against the configuration for the connected unit's CAN ID, taken
        /// from the data being written. A given password is checked directly, and null asks through
        /// a dialog. All configurations are written, but only the connected CAN ID is restarted.
        /// </summary>
        internal static void writeConfiguration(
            Dictionary<byte, Configuration> configurations,
            string password)
        {
            var configurationSuccessfull = false;

            IAuDevice bulkConnection = null;

            byte canId = 0;

            try
            {
                bulkConnection = BulkDeviceListener.getBulkConnection();
                Console.WriteLine("Found Bulk Device");

                canId = bulkConnection.getCanId();

                var passwordValidated = false;

                if (configurations.Count == 0)
                    throw new Exception();


                // If the data has no entry for the connected CAN ID, this throws
                // KeyNotFoundException and the transfer is reported as failed.
                if (Password.hasPassword(configurations[canId]))
                {
                    if (password != null)
                        passwordValidated = Password.isPasswordValid(configurations[canId], password);
                    else
                        passwordValidated = Password.showPasswordValidationDialog(configurations[canId]);
                }
                else
                {
                    passwordValidated = true;
                }

                if (passwordValidated)
                    configurationSuccessfull = bulkConnection.writeConfigurations(configurations);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            if ((bulkConnection != null) & configurationSuccessfull)
            {
                Console.WriteLine("Configuration sucessful transfered");

                Console.WriteLine("Restarting device");
                bulkConnection.restart(canId);
            }
            else
            {
                Console.WriteLine("Configuration transfer failed");
            }
        }

        /// <summary>
        /// The write result is dropped, exceptions reach the caller, and no restart follows.
        /// </summary>
        internal static void writeConfigurations(
            Dictionary<byte, Configuration> configurations,
            IAuEventsReceiver reciever)
        {

            IAuDevice bulkConnection = BulkDeviceListener.getBulkConnection(reciever);
            bulkConnection.writeConfigurations(configurations);
        }

        internal int getCanCount()
        {
            return mConnectedDevice.getCanIdsCount();
        }

        internal int getCanId()
        {
            return mConnectedDevice.getCanId();
        }

        /// <summary>
        /// Builds a snapshot per CAN ID from the current module models, that CAN ID's event groups
        /// and its stored operation parameters. setGroupIds runs before any groups are read.
        /// </summary>
        internal Dictionary<byte /* canId */, Configuration> getConfigurations()
        {
            var configurations = new Dictionary<byte, Configuration>();

            EventGroupManager.getInstance().setGroupIds();

            foreach (var moduleModel in ModuleManager.getInstance().moduleModels)
            {
                var operationParameters = mOperationParameters[moduleModel.Key];

                configurations.Add(moduleModel.Key,
                    new Configuration(moduleModel.Value,
                        EventGroupManager.getInstance().getAllEventGroupModels(moduleModel.Key),
                        operationParameters));
            }

            return configurations;
        }

        /// <summary>
        /// Releases the device semaphore first. A ConvertToEventGroupsException still carries
        /// configurations, so loading goes on and the error replaces CONFIGURATION_LOADED at the
        /// end. Any other error returns before the existing models are touched. Configurations
        /// whose password dialog is rejected are left out entirely. silent suppresses only the
        /// success event, whose value says whether the firmware is old.
        /// </summary>
        internal void loadConfigurations(bool silent = false)
        {
            var configurations = new Dictionary<byte, Configuration>();
            ConvertToEventGroupsException convertError = null;
            mConnectedDevice.trySemaphoreRelease();
            try
            {
                configurations = mConnectedDevice.readConfigurations(mOnlyLocal);
            }
            // The modules read are registered all the same, so the groups can be reset to defaults.
            catch (ConvertToEventGroupsException e)
            {
                convertError = e;
                configurations = e.configurations;
            }
            catch (Exception e)
            {
                errorHandling(e);
                return;
            }

            ModuleManager.getInstance().clearAllModules();
            EventGroupManager.getInstance().clearModels();
            // The existing models and parameters are cleared only after a read succeeded, so they
            // never mix with those of an earlier load.
            mOperationParameters = new Dictionary<byte, byte[]>();

            foreach (var config in configurations)
            {
                var passwordValidated = false;

                if (Password.hasPassword(config.Value))
                    passwordValidated = Password.showPasswordValidationDialog(config.Value);
                else
                    passwordValidated = true;

                if (passwordValidated)
                {
                    mOperationParameters.Add(config.Key, config.Value.operationParameters);
                    ModuleManager.getInstance().addModules(config.Key, config.Value.modules);
                    EventGroupManager.getInstance().addEventGroupModels(config.Value.eventGroups);
                }
            }
            if (convertError != null)
                errorHandling(convertError);
            else if (!silent)
                eventHappened(AuEvents.HardwareEvents.CONFIGURATION_LOADED, "", mConnectedDevice.isFirmwareOld());
        }

        /// <summary>
        /// Reads the complete log for the CAN ID, 0 by default, into the logging view.
        /// </summary>
        internal void readCompleteLog(byte canId = 0)
        {
            ModuleManager.getInstance()
                .moduleController.setViewValue(MODULE.MM_LOGGING_TEXT,
                    mConnectedDevice.readCompleteRTLog(canId));
        }

        /// <summary>
        /// Like readCompleteLog, but uses the device's readRTLog.
        /// </summary>
        internal void readLog(byte canId = 0)
        {
            ModuleManager.getInstance()
                .moduleController.setViewValue(MODULE.MM_LOGGING_TEXT,
                    mConnectedDevice.readRTLog(canId));
        }

        /// <summary>
        /// Resets the connected CAN ID with its current modules, then restarts (about four seconds)
        /// and waits five seconds more. Any exception gives false without going through
        /// errorHandling.
        /// </summary>
        internal bool resetFactorySetting()
        {
            try
            {
                var canId = mConnectedDevice.getCanId();
                if (mConnectedDevice.resetFactorySetting(canId, ModuleManager.getInstance().getModules(canId)))
                {
                    restartDevice();
                    Thread.Sleep(5000);
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the emulator of each emulator listener again; nothing new is created.
        /// </summary>
        internal void restartEmulatorListener()
        {
            foreach (var item in mHardwareListener)
                if (item is EmulatorListener)
                    ((EmulatorListener) item).showEmulator();
        }

        internal void setPasswordFor(byte canId, bool reset = false)
        {
            // Throws KeyNotFoundException when no operation parameters were loaded for canId.
            Password.setPassword(mOperationParameters[canId], reset);
        }

        /// <summary>
        /// The model's daylight-saving value is cast to bool, so a value of any other type throws
        /// InvalidCastException.
        /// </summary>
        internal void synchronizeHardwareClock(StandardModuleModel model)
        {
            mConnectedDevice.writeHardwareClock(
                Configurator.getCurrentDateTime((bool) model.get(MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME)));
        }

        internal void synchronizeHardwareClockAtStart(bool isDaylightSaving)
        {
            mConnectedDevice.writeHardwareClock(
                Configurator.getCurrentDateTime(isDaylightSaving));
        }

        internal ushort teachIntelligentDriveModuleNew(StandardModuleModel model)
        {
            return mConnectedDevice.teachIntelligentDriveModuleNew(model.canId, model.id);
        }

        /// <summary>
        /// Releases the device semaphore, then turns known exception types into hardware events.
        /// OutOfMemoryException is reported as a corrupted configuration, and all other types pass
        /// without any event.
        /// </summary>
        private void errorHandling(Exception ex)
        {
            mConnectedDevice.trySemaphoreRelease();
            if (ex is DeviceNotAnsweredException)
            {
                hardwareEventHappened(AuEvents.HardwareEvents.DEVICE_NOT_ANSWERED,
                    strings._DEVICE_WITH_CAN_ID_NOT_ANSWERED + " " + ((DeviceNotAnsweredException) ex).deviceCanID);
                return;
            }
            if (ex is DeviceRemovedException)
            {
                hardwareEventHappened(AuEvents.HardwareEvents.DEVICE_REMOVED, strings._DEVICE_REMOVED);
                return;
            }
            if (ex is ConvertToEventGroupsException)
            {
                hardwareEventHappened(AuEvents.HardwareEvents.EVENTGROUPS_CONVERTION_ERROR,
                    strings._EVENT_GROUPS_INTERPRETING_ERROR);
                return;
            }
            if ((ex is OutOfMemoryException) || (ex is ConfigurationCorruptedException))
            {
                hardwareEventHappened(AuEvents.HardwareEvents.CONFIGURATION_CORRUPTED,
                    strings._CONFIGURATION_CORRUPTED);
            }
        }

        /// <summary>
        /// Runs synchronously, so receivers run on whichever thread raised the event, including the
        /// refresher and other background threads.
        /// </summary>
        private void eventHappened(AuEvents.HardwareEvents auEvent, string message = "", bool value = false)
        {
            foreach (var item in mAuEventsReceiver)
                item.hardwareEventHappened(auEvent, message, value);
        }
    }
}
