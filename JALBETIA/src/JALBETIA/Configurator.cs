/*
 * Connects a device manager to a Windows Forms configuration view, and both report back to one
 * Configurator through the AuEvents receiver interface. Hardware events change the view only
 * through Control.Invoke, which runs the change on the UI thread and blocks the caller until it
 * has run. UI events drive the device manager, and the long jobs (backup, factory reset, firmware
 * update, save, report) run on new threads. Each of those jobs puts the view into a loading state
 * before it starts and takes it out when it ends. Before it reads or writes configurations, the
 * code stops the live-data refresher, which UI_LOADING_FINISHED starts again. Before a fresh load
 * from the unit it also empties the singleton event group and module managers.
 */
using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui;
using JALBETIA.Properties;
using JALBETIA.Resources.Languages;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using static JALBETIA.AuEvents;

namespace JALBETIA
{
    /// <summary>
    /// Receives events from both the view and the device manager and turns each into calls on the
    /// other, so the view and the device manager never call each other directly here.
    /// </summary>
    public class Configurator : IAuEventsReceiver
    {
        /// <summary>
        /// Is null when the constructor ran with show set to false, because only the shown path
        /// creates the view.
        /// </summary>
        private ConfigurationView mConfigurationView;
        private AuDeviceManager mDeviceManager;
        /// <summary>
        /// Set by the first quit request and never cleared, so later quit events do nothing.
        /// </summary>
        private bool mQuitting;

        /// <summary>
        /// The device manager is created and registered first, so it exists before any view event
        /// can reach uiEventHappened. With show set, Application.Run blocks until the main form
        /// closes, so the constructor returns only after the application's message loop has ended.
        /// </summary>
        public Configurator(bool onlyLocal, bool isUnstable, bool gatherLiveData, bool show = true)
        {
            mDeviceManager = new AuDeviceManager(onlyLocal, gatherLiveData);
            mDeviceManager.registerAuEventsReceiver(this);
            if (show)
            {
                mConfigurationView = new ConfigurationView(isUnstable);
                mConfigurationView.registerAuEventsReceiver(this);

                Application.Run(mConfigurationView);
            }
        }

        #region real work methods

        /// <summary>
        /// Calls to this method are dropped from any build compiled without the DEBUG symbol, and
        /// then the caller's ref argument keeps whatever value it had.
        /// </summary>
        [Conditional("DEBUG")]
        public void getDeviceManager(ref AuDeviceManager manager)
        {
            manager = mDeviceManager;
        }

        /// <summary>
        /// Called by the device manager, usually off the UI thread, so every view change here goes
        /// through Invoke. The message and value arguments mean something different for each event,
        /// and events that don't use them ignore them.
        /// </summary>
        public void hardwareEventHappened(AuEvents.HardwareEvents auEvent, string message = "", bool value = false)
        {
            switch (auEvent)
            {
                case AuEvents.HardwareEvents.CONTROL_UNIT_FOUND:
                    // The backup dialog is shown from the UI thread, and the device-side thread
                    // that raised the event waits here until the user has chosen.
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        switch (AuBackupDialog.show(this))
                        {
                            case AuBackupDialog.Result.CONFIGURE:
                                // Choosing to configure takes the same path as the user pressing
                                // load from unit, with this object passed as the value.
                                uiEventHappened(UiEvents.USER_PRESSED_LOAD_KONFIG_FROM_UNIT, this);
                                break;

                            case AuBackupDialog.Result.CREATE_BACKUP:
                            case AuBackupDialog.Result.RESTORE_BACKUP:
                                break;

                            case AuBackupDialog.Result.CANCEL:
                                mConfigurationView.inLoadingState(false, strings._LOADING_CANCELD);
                                break;
                        }
                    }));
                    break;

                case AuEvents.HardwareEvents.DEVICE_REBOOTED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.clearUI();
                    }));
                    break;

                case AuEvents.HardwareEvents.CONFIGURATION_LOADING_CANCLED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.inLoadingState(false, "");
                        // Buttons are enabled only when the license level is above zero; a level
                        // of 0 or less leaves them disabled.
                        mConfigurationView.setButtonAccess(ProductRegistration.SerialCode.getLicenseLevel() > 0);
                    }));
                    break;

                case AuEvents.HardwareEvents.CONFIGURATION_LOADED:
                    // loadConfigurations marshals itself onto the UI thread, so it runs outside
                    // the Invoke below.
                    loadConfigurations(mDeviceManager.getConfigurations());
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.inLoadingState(false, strings._LOADING_FINISHED);
                    }));
                    // When value is true, the warning box is shown from the calling thread after
                    // the view has left its loading state.
                    if (value)
                        MessageBox.Show(strings._NOTIFICATION_JUMP_TO_VERSION_6, strings._WARNING, MessageBoxButtons.OK);
                    break;

                case AuEvents.HardwareEvents.CONFIGURATION_PART_LOADED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.newStatus(message);
                    }));
                    break;

                case AuEvents.HardwareEvents.DEVICE_REMOVED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.showMessage(message);
                        mConfigurationView.inLoadingState(false, strings._LOADING_CANCELD);
                        mConfigurationView.setButtonAccess(ProductRegistration.SerialCode.getLicenseLevel() > 0);
                    }));
                    break;

                case AuEvents.HardwareEvents.DEVICE_NOT_ANSWERED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.showMessage(message);
                        mConfigurationView.inLoadingState(false, "");
                        mConfigurationView.setButtonAccess(ProductRegistration.SerialCode.getLicenseLevel() > 0);
                    }));
                    break;

                case AuEvents.HardwareEvents.NEW_STATUS:
                    // addStatus swallows any exception from Invoke, while CHANGE_STATUS below uses
                    // changeStatus, which does not.
                    addStatus(message);
                    break;

                case AuEvents.HardwareEvents.CHANGE_STATUS:
                    changeStatus(message);
                    break;

                case AuEvents.HardwareEvents.EVENTGROUPS_CONVERTION_ERROR:
                    // Two separate Invokes, run in order, take the view out of the loading state
                    // with the message and only then report the interpretation error.
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.inLoadingState(false, message);
                    }));
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.eventGroupsInterpretingError();
                    }));
                    break;

                case AuEvents.HardwareEvents.HARDWARE_CLOCK_DESYNCHRONIZED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        // Any non-empty message counts as desynchronized, and an empty one as
                        // synchronized.
                        mConfigurationView.hardwareClockDesynchronized(message != "");
                    }));
                    break;

                case AuEvents.HardwareEvents.CONFIGURATION_CORRUPTED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.showMessage(message);
                        mConfigurationView.inLoadingState(false, strings._LOADING_CANCELD);
                        mConfigurationView.setButtonAccess(ProductRegistration.SerialCode.getLicenseLevel() > 0);
                    }));
                    break;

                case AuEvents.HardwareEvents.FIRMWARE_UPDATE_CANCLED:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.showMessage(message);
                        mConfigurationView.inLoadingState(false, strings._FIRMWARE_UPDATE_CANCLED);
                    }));
                    break;

                case AuEvents.HardwareEvents.FIRMWARE_UPDATE_FINISHED:
                    // After a firmware update the whole configuration is read again from the unit,
                    // which clears the managers and the UI first.
                    reloadConfigFromUnit();
                    break;
            }
        }

        public void hardwareListenerEventHappened(AuEvents.HardwareEvents auEvent, TorteDexListener sender)
        {
        }

        /// <summary>
        /// The new instance is started from the running assembly's path before this one exits, so
        /// for a short time two instances run at once.
        /// </summary>
        public void restartApp()
        {
            Process.Start(Assembly.GetExecutingAssembly().Location);
            Application.Exit();
        }

        /// <summary>
        /// Called by the view with a value whose type depends on the event. Event values that match
        /// no case are ignored. Cases marked as threaded return at once, and the rest run on the
        /// caller's thread.
        /// </summary>
        public void uiEventHappened(UiEvents auEvent, object value)
        {
            switch (auEvent)
            {
                case UiEvents.UI_STARTED:
                    // Listeners start only once the UI reports that it has started, so hardware
                    // events arrive after the view exists.
                    mDeviceManager.startListeners();
                    break;

                case UiEvents.USER_PRESSED_QUIT:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.quitApp();
                    }));
                    break;

                case AuEvents.UiEvents.USER_PRESSED_CHANGE_LANGUAGE:
                    changeLanguage(value.ToString());
                    break;

                case UiEvents.UPDATE_DEMANDS_RESTART:
                case UiEvents.USER_ALLOW_QUIT_APP:
                    // Under Mono Application.Exit closes the main window again, which sends this
                    // event again; only the first one quits.
                    if (mQuitting)
                        break;
                    mQuitting = true;
                    // The device manager is stopped before the message loop is told to end.
                    mDeviceManager.stop();
                    Application.Exit();
                    break;

                case UiEvents.USER_PRESSED_START_EMULATOR:
                    mDeviceManager.restartEmulatorListener();
                    break;

                case UiEvents.USER_PRESSED_RESTART:
                    // clearUI returns whether the UI was cleared; only when it returns true is the
                    // refresher stopped and the device restarted.
                    if (mConfigurationView.clearUI())
                    {
                        mDeviceManager.stopLiveDataRefresher();
                        mDeviceManager.restartDevice();
                    }
                    break;

                case UiEvents.USER_PRESSED_SAVE_KONFIG_TO_FILE:
                    // Does nothing without connected hardware, and the refresher is stopped before
                    // the configurations are read for writing to a file.
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mDeviceManager.stopLiveDataRefresher();
                        FileManager.saveConfigurations(mDeviceManager.getConfigurations());
                    }
                    break;

                case UiEvents.USER_PRESSED_CREATE_BACKUP:
                    // Done on a worker thread: the managers are emptied, the configurations are
                    // loaded again by loadConfigurations(true) on that thread, and then the file
                    // is written and the view updated on the UI thread.
                    new Thread(() =>
                    {
                        if (mDeviceManager.isHardwareConnected())
                        {
                            resetManagers();
                            mConfigurationView.Invoke(new MethodInvoker(delegate
                            {
                                mConfigurationView.inLoadingState(true, strings._CREATE_BACKUP);
                            }));
                            mDeviceManager.stopLiveDataRefresher();
                            mDeviceManager.loadConfigurations(true);
                            mConfigurationView.Invoke(new MethodInvoker(delegate
                            {
                                FileManager.saveConfigurations(mDeviceManager.getConfigurations());
                                mConfigurationView.inLoadingState(false, strings._FINISHED_CREATING_BACKUP);
                            }));
                        }
                    }).Start();
                    break;

                case UiEvents.USER_PRESSED_RESET_EVENTGROUPS:
                    // Writes freshly built default event groups to the unit on the caller's
                    // thread, but only when hardware is connected.
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mDeviceManager.stopLiveDataRefresher();
                        mDeviceManager.saveConfigurations(getDefaultConfigurations());
                    }
                    break;

                case UiEvents.USER_ACTIVATED_ALL_LICENSE:
                    // The emulator listener is added before the reload, so the emulator can take
                    // part in the load that follows.
                    mDeviceManager.addEmulatorListener();
                    reloadConfigFromUnit();
                    break;

                case UiEvents.USER_PRESSED_LOAD_KONFIG_FROM_UNIT:
                    reloadConfigFromUnit();
                    break;

                case UiEvents.USER_PRESSED_RESET_KONFIG_FROM_UNIT:
                    // Only asks the view to run resetJalbeTia; the factory reset itself is done in
                    // the USER_ALLOW_RESET_KONFIG_FROM_UNIT case.
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.resetJalbeTia();
                    }));
                    break;

                case UiEvents.USER_ALLOW_RESET_KONFIG_FROM_UNIT:
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            mConfigurationView.inLoadingState(true, strings._START_FACTORY_RESET);
                        }));
                        // The loading state and the refresher stop happen on the caller's thread,
                        // and only resetFactorySetting runs on the worker thread. Its boolean
                        // result chooses the done or failed message.
                        mDeviceManager.stopLiveDataRefresher();
                        new Thread(() =>
                        {
                            if (mDeviceManager.resetFactorySetting())
                            {
                                try
                                {
                                    mConfigurationView.Invoke(new MethodInvoker(delegate
                                    {
                                        mConfigurationView.inLoadingState(false, strings._DONE_FACTORY_RESET);
                                    }));
                                }
                                catch (Exception)
                                { }
                            }
                            else
                            {
                                mConfigurationView.Invoke(new MethodInvoker(delegate
                                {
                                    mConfigurationView.inLoadingState(false, strings._FACTORY_RESET_FAILED);
                                }));
                            }
                        }).Start();
                    }
                    break;

                case UiEvents.USER_PRESSED_FIRMWARE_UPDATE:
                case UiEvents.USER_PRESSED_ALL_FIRMWARE_UPDATE:
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            mConfigurationView.inLoadingState(true, strings._START_FIRMWARE_UPDATE);
                        }));
                        // Both firmware events are forwarded unchanged to the device manager on a
                        // worker thread. In this class the view leaves that loading state in the
                        // FIRMWARE_UPDATE_CANCLED handler, or through the reload that
                        // FIRMWARE_UPDATE_FINISHED starts.
                        new Thread(() =>
                      {
                          mDeviceManager.uiEventHappened(auEvent, value);
                      }).Start();
                    }
                    break;

                case UiEvents.USER_PRESSED_CLEAR_LOG_MEMORY:
                    // These three events are forwarded unchanged to the device manager on the
                    // caller's thread, without any check for connected hardware.
                    mDeviceManager.uiEventHappened(auEvent, value);
                    break;

                case UiEvents.USER_PRESSED_RESET_RELAIS:
                    mDeviceManager.uiEventHappened(auEvent, value);
                    break;

                case UiEvents.USER_PRESSED_IDENTIFY_MODULE:
                    mDeviceManager.uiEventHappened(auEvent, value);
                    break;

                case UiEvents.USER_PRESSED_TEACH_DRIVE_NEW:
                    mConfigurationView.inLoadingState(true, strings._START_READ_DRIVE_SYSTEM);
                    // The value is cast directly: a value of another type throws
                    // InvalidCastException. A result of 0 shows the finished message, and any
                    // other result leaves the loading state unchanged.
                    if (mDeviceManager.teachIntelligentDriveModuleNew((StandardModuleModel)value) == 0)
                    {
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            mConfigurationView.inLoadingState(false, strings._FINISHED_READ_DRIVE_SYSTEM);
                        }));
                    }
                    break;

                case UiEvents.USER_PRESSED_EXPORT_LOG_AS_TXT:
                    {
                        StandardModuleModel module = value as StandardModuleModel;
                        if (module != null)
                        {
                            // The exported lines are, in order, the control unit label, the
                            // module's CAN address and the logging text. A value that isn't a
                            // StandardModuleModel exports nothing.
                            List<string> messages = new List<string> { strings._CONTROL_UNIT, module.get(ConfigItems.MODULE.MM_CAN_ADDRESS).ToString() };
                            mDeviceManager.readCompleteLog(module.canId);
                            // The logging text is read only after readCompleteLog for the module's
                            // canId has returned.
                            messages.Add(module.get(ConfigItems.MODULE.MM_LOGGING_TEXT).ToString());
                            FileManager.createAndSaveLogFile(messages);
                        }
                    }
                    break;

                case UiEvents.USER_PRESSED_READ_LOG:
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            mConfigurationView.inLoadingState(false, strings._READ_LOG);
                        }));
                        StandardModuleModel module = value as StandardModuleModel;
                        // A value that isn't a module skips the read, but the finished status is
                        // still set.
                        if (module != null)
                            mDeviceManager.readLog(module.canId);
                        mConfigurationView.inLoadingState(false, strings._READ_LOG_FINISHED);
                    }
                    break;

                case AuEvents.UiEvents.USER_PRESSED_READ_COMPLETE_LOG:
                    if (mDeviceManager.isHardwareConnected())
                    {
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            mConfigurationView.inLoadingState(true, strings._READ_LOG);
                        }));
                        StandardModuleModel module = value as StandardModuleModel;
                        if (module != null)
                            mDeviceManager.readCompleteLog(module.canId);
                        mConfigurationView.inLoadingState(false, strings._READ_LOG_FINISHED);
                    }
                    break;

                case AuEvents.UiEvents.USER_PRESSED_SYNCHRONIZE_CLOCK:
                    // A module value synchronizes that module's clock, and a boolean value is
                    // passed on as the setting for synchronizing at start. A value of any other
                    // type does nothing.
                    if (value is StandardModuleModel)
                    {
                        StandardModuleModel module = value as StandardModuleModel;
                        if (module != null)
                            mDeviceManager.synchronizeHardwareClock(module);
                    }
                    else if (value is bool)
                    {
                        mDeviceManager.synchronizeHardwareClockAtStart((bool)value);
                    }
                    break;

                case AuEvents.UiEvents.UI_LOADING_FINISHED:
                    // Restarts the refresher that the save, load, reset and backup paths stop.
                    mDeviceManager.startLiveDataRefresher();
                    break;

                case UiEvents.USER_PRESSED_SET_PASSWORD:
                    // Only a boxed byte matches. For example, 5 boxed as an int fails the is byte
                    // test, and nothing is sent.
                    if (value is byte)
                    {
                        byte password = (byte)value;
                        mDeviceManager.setPasswordFor(password);
                    }
                    break;

                case UiEvents.USER_PRESSED_DELETE_PASSWORD:
                    if (value is byte)
                    {
                        byte password = (byte)value;
                        // The same call as for setting a password, with true as the extra
                        // argument.
                        mDeviceManager.setPasswordFor(password, true);
                    }
                    break;

                case UiEvents.USER_PRESSED_SAVE:
                    // The plausibility check runs first, so with implausible groups the hardware
                    // is never asked. If either check fails, the view doesn't enter the loading
                    // state at all.
                    if (!mConfigurationView.checkIfAllGroupsArePlausible() || !mDeviceManager.isHardwareConnected())
                        break;

                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.inLoadingState(true, strings._START_SAVING);
                    }));
                    mDeviceManager.stopLiveDataRefresher();
                    new Thread(() =>
                    {
                        // The boolean result of saving to the unit chooses between the finished
                        // and failed messages.
                        if (mDeviceManager.saveConfigurations(mDeviceManager.getConfigurations()))
                        {
                            mConfigurationView.Invoke(new MethodInvoker(delegate
                            {
                                mConfigurationView.inLoadingState(false, strings._FINISH_SAVING);
                            }));
                        }
                        else
                        {
                            mConfigurationView.Invoke(new MethodInvoker(delegate
                            {
                                mConfigurationView.inLoadingState(false, strings._SAVING_FAILED);
                            }));
                        }
                    }).Start();
                    break;

                case UiEvents.USER_PRESSED_CREATE_REPORT:
                    mConfigurationView.Invoke(new MethodInvoker(delegate
                    {
                        mConfigurationView.inLoadingState(true, strings._START_CREATE_REPORT);
                    }));
                    // On a worker thread, the status line shows each step. Every configuration's
                    // modules are synchronized with the live data cache before the PDF is built
                    // from configurations fetched again.
                    new Thread(() =>
                    {
                        addStatus(strings._GET_CONFIGURATIONS);
                        Dictionary<byte, Configuration> allConfigurations = mDeviceManager.getConfigurations();
                        addStatus(strings._SYNCHRONIZE_LIVE_DATA);
                        foreach (var configuration in allConfigurations)
                        {
                            LiveDataCacher.getInstance().synchronizeLoadedDataWithModels(configuration.Value.modules);
                        }
                        addStatus(strings._CREATE_DOCUMENT);
                        PdfDocument report = JALBETIA.ManagerLayer.PrintManager.PrintManager.getConfigurationReport(mDeviceManager.getConfigurations(), true);
                        mConfigurationView.Invoke(new MethodInvoker(delegate
                        {
                            // The save dialog runs on the UI thread, and startProcess then opens
                            // whatever path the dialog returned.
                            startProcess(FileManager.savePdfFileDialog(report));
                            mConfigurationView.inLoadingState(false, strings._REPORT_CREATED);
                        }));
                    }).Start();
                    break;
            }
        }

        /// <summary>
        /// Returns the whole seconds elapsed since the fixed local reference moment on the next
        /// line, taken one hour back when daylight saving is both enabled and in effect. For
        /// example, 90 seconds after that moment gives 90, or 90 − 3600 = −3510 during daylight
        /// saving. A current time before the reference makes a negative tick count, which the
        /// DateTime constructor rejects with ArgumentOutOfRangeException.
        /// </summary>
        internal static long getCurrentDateTime(bool daylightSavingTimeEnabled)
        {
            DateTime dt1 = new DateTime(2009, 01, 01, 0, 0, 0);
            DateTime dt2 = new DateTime(DateTime.Now.Ticks - dt1.Ticks);

            long result = dt2.Ticks;
            // The integer division drops any fraction of a second, so 90.9 seconds becomes 90.
            result /= TimeSpan.TicksPerSecond;

            if (daylightSavingTimeEnabled && TimeZone.CurrentTimeZone.IsDaylightSavingTime(DateTime.Now))
            {
                result -= 3600;
            }
            return result;
        }

        private static void startProcess(string reportPath)
        {
            // An empty path skips the attempt to open the report.
            if (reportPath != "")
            {
                // Under Mono a document can't be opened by shell execute; the report stays saved.
                try { Process.Start(reportPath); } catch (System.ComponentModel.Win32Exception) { }
            }
        }

        /// <summary>
        /// Used from worker threads to push a status line to the view, and any exception from
        /// Invoke is dropped so the calling job goes on.
        /// </summary>
        private void addStatus(string message)
        {
            try
            {
                mConfigurationView.Invoke(new MethodInvoker(delegate
                {
                    mConfigurationView.newStatus(message);
                }));
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// GetCultureInfo throws CultureNotFoundException for an unknown name before any setting is
        /// saved. The default cultures apply only to threads whose culture hasn't been set
        /// explicitly, so a restart is offered to apply the language everywhere.
        /// </summary>
        private void changeLanguage(string language)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo(language);
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo(language);
            Settings.Default.Language = language;
            Settings.Default.Save();
            if (MessageBox.Show(strings._TO_MAKE_THE_LANGUAGE_CHANGE_EFFECTIVE_YOU_HAVE_TO_RESTART_THE_PROGRAMM, strings._LANGUAGE_CHANGED, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                restartApp();
            }
        }

        /// <summary>
        /// Unlike addStatus, this lets exceptions from Invoke reach the caller.
        /// </summary>
        private void changeStatus(string message)
        {
            mConfigurationView.Invoke(new MethodInvoker(delegate
            {
                mConfigurationView.changeStatus(message);
            }));
        }

        /// <summary>
        /// Builds, for each key of the current configurations, a configuration with the same
        /// modules, default event groups and an empty byte array as the third argument. Keys can't
        /// repeat because they come from a dictionary.
        /// </summary>
        private Dictionary<byte, Configuration> getDefaultConfigurations()
        {
            Dictionary<byte, Configuration> result = new Dictionary<byte, Configuration>();
            foreach (var configuration in mDeviceManager.getConfigurations())
            {
                var groups = Configuration.getDefaultEventGroups(configuration.Value.modules);
                // The compiler keys groups by id, so they are numbered as getConfigurations does.
                for (var i = 0; i < groups.Count; i++)
                    groups[i].groupId = i + 1;
                result.Add(configuration.Key, new Configuration(configuration.Value.modules, groups, new byte[] { }));
            }
            return result;
        }

        /// <summary>
        /// Hands the loaded configurations to the view on the UI thread. The CONFIGURATION_LOADED
        /// handler is its only caller here.
        /// </summary>
        private void loadConfigurations(Dictionary<byte, Configuration> configurations)
        {
            mConfigurationView.Invoke(new MethodInvoker(delegate
            {
                mConfigurationView.loadContent(configurations);
            }));
        }

        /// <summary>
        /// Does nothing without connected hardware, not even the loading state. The order is: stop
        /// the refresher, empty the managers, then clear the UI and enter the loading state before
        /// loading starts. The CONFIGURATION_LOADED handler later shows the loaded data and leaves
        /// the loading state.
        /// </summary>
        private void reloadConfigFromUnit()
        {
            if (mDeviceManager.isHardwareConnected())
            {
                mDeviceManager.stopLiveDataRefresher();
                resetManagers();
                mConfigurationView.Invoke(new MethodInvoker(delegate
                {
                    mConfigurationView.clearUI();
                    mConfigurationView.inLoadingState(true, strings._START_LOADING);
                }));

                // Returns without waiting; the result comes back through hardware events.
                mDeviceManager.loadConfigurationsInThread();
            }
        }

        /// <summary>
        /// Empties the singleton event group and module managers before every fresh load from the
        /// unit and before a backup.
        /// </summary>
        private void resetManagers()
        {
            EventGroupManager.getInstance().clearModels();
            ModuleManager.getInstance().clearAllModules();
        }

        #endregion real work methods
    }

    /// <summary>
    /// Holds the two event vocabularies. The device manager sends HardwareEvents and the view sends
    /// UiEvents, and both reach a receiver registered through registerAuEventsReceiver.
    /// </summary>
    public class AuEvents
    {
        /// <summary>
        /// Every member of this enum has a case in Configurator.hardwareEventHappened.
        /// </summary>
        public enum HardwareEvents
        {
            CONTROL_UNIT_FOUND,
            DEVICE_REBOOTED,
            CONFIGURATION_LOADED,
            CONFIGURATION_LOADING_CANCLED,
            CONFIGURATION_PART_LOADED,
            DEVICE_REMOVED,
            DEVICE_NOT_ANSWERED,
            EVENTGROUPS_CONVERTION_ERROR,
            FIRMWARE_UPDATE_FINISHED,
            NEW_STATUS,
            HARDWARE_CLOCK_DESYNCHRONIZED,
            CONFIGURATION_CORRUPTED,
            CHANGE_STATUS,
            FIRMWARE_UPDATE_CANCLED,
        }

        /// <summary>
        /// A receiver ignores any member that has no case in its switch.
        /// </summary>
        public enum UiEvents
        {
            NONE,
            UI_LOADING_FINISHED,
            USER_PRESSED_SAVE,
            USER_PRESSED_RESTART,
            USER_PRESSED_QUIT,
            USER_PRESSED_FIRMWARE_UPDATE,
            USER_PRESSED_ALL_FIRMWARE_UPDATE,
            USER_PRESSED_CHANGE_LANGUAGE,
            USER_PRESSED_SAVE_KONFIG_TO_FILE,
            USER_PRESSED_LOAD_KONFIG_FROM_FILE,
            USER_PRESSED_CREATE_REPORT,
            USER_PRESSED_LOAD_KONFIG_FROM_UNIT,
            USER_ALLOW_RESET_KONFIG_FROM_UNIT,
            USER_ALLOW_QUIT_APP,
            USER_PRESSED_RESET_KONFIG_FROM_UNIT,
            USER_PRESSED_CLEAR_LOG_MEMORY,
            USER_PRESSED_EXPORT_LOG_AS_TXT,
            USER_PRESSED_RESET_EVENTGROUPS,
            USER_ACTIVATED_ALL_LICENSE,
            USER_PRESSED_READ_LOG,
            USER_PRESSED_TEACH_DRIVE_NEW,
            USER_PRESSED_RESET_RELAIS,
            USER_PRESSED_READ_IN_NEW_KNX,
            USER_PRESSED_SYNCHRONIZE_CLOCK,
            UPDATE_DEMANDS_RESTART,
            USER_PRESSED_DELETE_PASSWORD,
            USER_PRESSED_SET_PASSWORD,
            USER_PRESSED_IDENTIFY_MODULE,
            USER_PRESSED_CREATE_BACKUP,
            UI_STARTED,
            USER_PRESSED_READ_COMPLETE_LOG,
            USER_PRESSED_START_EMULATOR,
        }
    }
}
