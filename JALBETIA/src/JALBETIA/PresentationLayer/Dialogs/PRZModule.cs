/*
 * Form that reads the configuration of a central unit over USB, lists its modules with their
 * firmware versions, edits a few general settings and writes them back. Loading fills
 * ModuleManager, EventGroupManager and mOperationParameters from readConfigurations.
 * createConfigurations later copies the form's values into those shared models and pairs them with
 * the stored operation parameters for writing to the device or to a file. Each action that changes
 * the device ends in restart, which reboots the unit, waits and runs the load again, so the view
 * is refreshed from the device. All work runs synchronously on the UI thread, with
 * Application.DoEvents and the progress bar as the only feedback.
 */
using JALBETIA.HardwareLayer;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Dialogs
{
    public partial class PRZModule : Form
    {
        /// <summary>
        /// CAN id of the connected unit, read during loading; it stays 0 until then and is passed
        /// to every device call.
        /// </summary>
        private byte mLocalCanId = 0;
        /// <summary>
        /// Raw operation parameters per key from readConfigurations. createConfigurations looks up
        /// every ModuleManager key here, so a load must have filled it first; a missing key makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<byte, Byte[]> mOperationParameters;
        private BulkConnection mUsbConnection;
        /// <summary>
        /// Set while a failed load runs its single restart-and-reload, so a second failure inside
        /// that reload shows an error instead of restarting again.
        /// </summary>
        private bool mReloadingAfterLoadError = false;

        public PRZModule()
        {
            InitializeComponent();

            // Fills the battery choice with every known Akku; SelectedIndex = 0 below throws
            // ArgumentOutOfRangeException if that list is empty.
            foreach (Akku akku in Akku.getAllAkkus())
            {
                mBatteryCapacityValue.Items.Add(akku);
            }

            mBatteryCapacityValue.SelectedIndex = 0;
        }

        /// <summary>
        /// Adds one list row: name, installed firmware, available firmware. A row whose installed
        /// firmware is older is drawn red and bold and checked in advance, so it is part of the
        /// next firmware update.
        /// </summary>
        private void addModule(StandardModuleModel newModule)
        {
            var module = new AuListViewItem(newModule);

            var currentFirmware = (string)newModule.commonValues[ConfigItems.MODULE.FIRMWARE_VERSION];
            var availableFirmwareVersion = (string)newModule.commonValues[ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION];

            module.SubItems.Add(currentFirmware);

            // Int32.Parse inside the comparison throws on a non-numeric version part; during a
            // load that lands in the load's catch block.
            if (compareFirmwareVersions(currentFirmware, availableFirmwareVersion))
            {
                module.ForeColor = Color.Red;
                module.Font = new System.Drawing.Font("Arial", 15.0f, System.Drawing.FontStyle.Bold);
                module.Checked = true;
            }

            module.SubItems.Add(availableFirmwareVersion);
            mModulesListView.Items.Add(module);
            mModulesListView.Refresh();
        }

        /// <summary>
        /// Keeps the start CAN address at or below the last address. Example: start is raised to 12
        /// while last is 8, so last becomes 12. At 30, the upper limit set in the designer, last is
        /// forced to 30 as well.
        /// </summary>
        private void canIdNumerInputValueChanged(object sender, EventArgs e)
        {
            if (mCanId.Value == 30)
            {
                mTotalCanId.Value = 30;
                return;
            }

            if (mTotalCanId.Value < mCanId.Value)
            {
                mTotalCanId.Value = mCanId.Value;
            }
        }

        /// <summary>
        /// Returns true only when the installed version is strictly older. Everything after the
        /// first space of the latest version is ignored. Example: "1.2.3" against "1.3.0 beta"
        /// compares 1=1, then 2&lt;3, so true. Equal versions, a newer installed version or a
        /// different number of parts all give false.
        /// </summary>
        private Boolean compareFirmwareVersions(string installedFirmwareVersion, string latestFirmware)
        {
            var installedVersion = installedFirmwareVersion.Split('.');
            var latestVersion = latestFirmware.Split(' ')[0].Split('.');

            if (installedVersion.Length != latestVersion.Length)
            {
                return false;
            }

            for (int i = 0; i < installedVersion.Length; i++)
            {
                var installedPart = Int32.Parse(installedVersion[i]);
                var latestPart = Int32.Parse(latestVersion[i]);

                if (installedPart < latestPart)
                {
                    return true;
                }

                if (installedPart > latestPart)
                {
                    return false;
                }
            }

            return false;
        }


        /// <summary>
        /// On a failed Open the user picks: OK returns the connection unopened, Cancel ends the
        /// whole process.
        /// </summary>
        private MySqlConnection connectToDataBase()
        {
            var connectionString = "SERVER=localhost;DATABASE=emb8000;UID=root;PASSWORD=PASSWORD_PLACEHOLDER;";
            MySqlConnection mySqlConnection = new MySqlConnection(connectionString);

            try
            {
                mySqlConnection.Open();
            }
            catch (Exception)
            {
                if (MessageBox.Show(this, "Verbindung zur Datenbank fehlgeschlagen", "Datenbankfehler", MessageBoxButtons.OKCancel)
                    == DialogResult.Cancel)
                {
                    Environment.Exit(0);
                }
            }

            return mySqlConnection;
        }

        /// <summary>
        /// Writes the form's values into the local unit's module models before building
        /// configurations. PM modules take the PME count and battery type, MM modules the CAN
        /// address range, and SM and CM modules fixed surveillance and reset settings. These
        /// changes persist in the shared ModuleManager models.
        /// </summary>
        private Dictionary<byte, Configuration> createConfigurations()
        {
            foreach (var module in ModuleManager.getInstance().getModules(mLocalCanId))
            {
                if (module.type == StandardModuleModel.ModuleType.PM)
                {
                    module.specificValues[ConfigItems.MODULE.PM_PME_COUNT] = mPmeCount.Value;
                    module.specificValues[ConfigItems.MODULE.PM_BATTERY_TYPE] = (Akku)(mBatteryCapacityValue.SelectedItem);
                    // Progress is set to fixed steps per module type; each SM or CM module adds
                    // 10, but only while the bar is below 90.
                    mProgressBar.Value = 30;
                }
                else if (module.type == StandardModuleModel.ModuleType.MM)
                {
                    module.specificValues[ConfigItems.MODULE.MM_CAN_ADDRESS] = mCanId.Value;
                    module.specificValues[ConfigItems.MODULE.MM_CAN_LAST_ADDRESS] = mTotalCanId.Value;
                    mProgressBar.Value = 20;
                }
                else if (module.type == StandardModuleModel.ModuleType.SM || module.type == StandardModuleModel.ModuleType.CM)
                {
                    module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
                    module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
                    module.specificValues[ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
                    module.specificValues[ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE] = Surveillance.SHOW_FAILURE;
                    module.specificValues[ConfigItems.MODULE.CM_FRONT_BTN_DOES_RESET] = true;
                    if (mProgressBar.Value < 90)
                    {
                        mProgressBar.Value += 10;
                    }
                }
            }

            var configurations = new Dictionary<byte, Configuration>();
            var eventGroups = EventGroupManager.getInstance();

            // Group ids are assigned before the event group models are read for each key below.
            eventGroups.setGroupIds();

            // Builds one Configuration per key of every loaded unit, not only the local one, using
            // the parameters stored by the last load.
            foreach (var item in ModuleManager.getInstance().moduleModels)
            {
                var operationParameter = mOperationParameters[item.Key];
                configurations.Add(item.Key, new Configuration(item.Value, eventGroups.getAllEventGroupModels(item.Key), operationParameter));
            }

            return configurations;
        }

        private int insertDataCM(MySqlConnection myconn, object p1, object p2)
        {
            return 0;
        }

        private void mSaveConfigToEmbFileButtonClick(object sender, EventArgs e)
        {
            if (mUsbConnection == null)
            {
                MessageBox.Show("Mit Anlage verbinden und Zentrale laden!");
                return;
            }

            // Needs a prior load, since createConfigurations relies on mOperationParameters.
            Cursor.Current = Cursors.WaitCursor;

            mProgressBar.Value = 10;

            FileManager.saveConfigurations(createConfigurations(), "");

            mProgressBar.Value = 100;

            Application.DoEvents();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Reconnects and rereads everything. A unit still in bootloader mode gets one restart; if
        /// it remains there, or the connection state is not OK, the load stops with a message. On
        /// success the models are rebuilt from scratch and the list and settings fields are
        /// refilled from the local unit.
        /// </summary>
        private void onLoadJalbeTiaButtonClicked(object sender, EventArgs e)
        {
            mProgressBar.Value = 0;
            mLocalCanId = 0;
            mModulesListView.Items.Clear();
            mSelectAllCheckBox.Checked = false;
            mModulesListView.Refresh();

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                mUsbConnection = BulkDeviceListener.getBulkConnection(null);
            }
            catch
            {
                MessageBox.Show(this, "Keine Zentrale verbunden", "Verbindungsfehler", MessageBoxButtons.OK);
                return;
            }

            if (mUsbConnection.getEMBMode(mLocalCanId) == BulkEnums.EMBMode.EMBMode_Bootloader)
            {
                mUsbConnection.restart(mLocalCanId);
            }

            if (mUsbConnection.getEMBMode(mLocalCanId) == BulkEnums.EMBMode.EMBMode_Bootloader)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Keine Verbindung möglich, eventuell noch im Bootloader-Modus", "Verbindungsfehler", MessageBoxButtons.OK);
                return;
            }

            if (mUsbConnection.getConnectionState() != BulkEnums.USBConnectionStates.Connection_OK)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Verbindung fehlgeschlagen", "Error", MessageBoxButtons.OK);
                return;
            }

            try
            {
                mLocalCanId = mUsbConnection.getCanId();
                mProgressBar.Value = 25;

                // Both managers are cleared first so that modules and event groups from an earlier
                // load do not mix with the new ones.
                ModuleManager.getInstance().clearAllModules();
                EventGroupManager.getInstance().clearModels();
                mOperationParameters = new Dictionary<byte, Byte[]>();

                foreach (var datarecord in mUsbConnection.readConfigurations(true))
                {
                    mOperationParameters.Add(datarecord.Key, datarecord.Value.operationParameters);
                    ModuleManager.getInstance().addModules(datarecord.Key, datarecord.Value.modules);
                    EventGroupManager.getInstance().addEventGroupModels(datarecord.Value.eventGroups);
                }

                foreach (var module in ModuleManager.getInstance().getModules(mLocalCanId))
                {
                    // Module id 66 is never listed; id 65 also restores the PME count and battery
                    // selection.
                    if (module.id != 66)
                    {
                        addModule(module);
                    }

                    if (module.id == 65)
                    {
                        // A stored count above the control's maximum makes the assignment throw,
                        // which ends in the catch block below.
                        mPmeCount.Value = Convert.ToInt16(module.specificValues[ConfigItems.MODULE.PM_PME_COUNT]);

                        // Picks the entry equal to the stored battery type; with no match the
                        // previous selection stays.
                        for (int i = 0; i < mBatteryCapacityValue.Items.Count; i++)
                        {
                            if ((Akku)mBatteryCapacityValue.Items[i] == (Akku)module.specificValues[ConfigItems.MODULE.PM_BATTERY_TYPE])
                            {
                                mBatteryCapacityValue.SelectedIndex = i;
                            }
                        }
                    }
                }

                mProgressBar.Value = 50;

                mCanId.Value = (decimal)mLocalCanId;
                // Setting both values fires the two ValueChanged handlers, which may adjust each
                // other to keep start at or below last.
                mTotalCanId.Value = (decimal)mUsbConnection.getCanIdsCount();

                mProgressBar.Value = 100;

                mSaveAndTest.Enabled = true;
            }
            catch
            {
                if (!mReloadingAfterLoadError)
                {
                    mReloadingAfterLoadError = true;
                    try
                    {
                        // restart reboots the panel and calls this method again, once per failed load.
                        restart();
                    }
                    finally
                    {
                        mReloadingAfterLoadError = false;
                    }
                }
                else
                {
                    MessageBox.Show(this, "Zentrale konnte nicht geladen werden", "Error", MessageBoxButtons.OK);
                }
            }

            Cursor.Current = Cursors.Default;
            mProgressBar.Value = 0;
        }

        private void onLoadEm6FileButtonClicked(object sender, EventArgs e)
        {
        }

        private void onLoadFromDbButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the local unit's modules to factory settings, then restarts and reloads so the
        /// list shows the reset state.
        /// </summary>
        private void onRestoreDefaultSettingsButtonClicked(object sender, EventArgs e)
        {
            if (mUsbConnection != null)
            {
                Cursor.Current = Cursors.WaitCursor;

                // DoEvents lets the wait cursor and progress bar repaint before the blocking USB
                // calls.
                Application.DoEvents();

                mProgressBar.Value = 10;

                mUsbConnection.resetFactorySetting(mLocalCanId, ModuleManager.getInstance().getModules(mLocalCanId));
                mProgressBar.Value = 60;

                Application.DoEvents();

                restart();
            }
            else
            {
                MessageBox.Show("Keine Zentrale gefunden, bitte erst einlesen!");
                Cursor.Current = Cursors.Default;
            }
        }

        private void onSaveAndCheckClicked(object sender, EventArgs e)
        {
            if (mUsbConnection == null)
            {
                MessageBox.Show("Mit Anlage verbinden und Zentrale laden!");
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            mProgressBar.Value = 10;

            // Writes the configurations of every loaded unit, built from the form values, then
            // restarts so the view is reread from the device.
            mUsbConnection.writeConfigurations(createConfigurations(), false, true, 0);

            mProgressBar.Value = 10;

            Application.DoEvents();

            restart();
        }

        private void onSaveToDatabaseButtonClick(object sender, EventArgs e)
        {
        }

        private void onSelectAllCheckBoxChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in mModulesListView.Items)
            {
                item.Checked = mSelectAllCheckBox.Checked;
            }
        }

        /// <summary>
        /// Only an empty list stops here; with no checked rows the loop updates nothing but the
        /// unit is still restarted.
        /// </summary>
        private void onStartFirmwareButtonClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (mModulesListView.Items.Count == 0)
            {
                MessageBox.Show("Keine Module zum Updaten ausgewählt!");
                Cursor.Current = Cursors.Default;
                return;
            }

            foreach (ListViewItem module in mModulesListView.Items)
            {
                module.ForeColor = Color.Black;
                module.Font = new Font(module.Font, FontStyle.Regular);
                // Marks checked rows red and unchecked rows green before the blocking updates
                // begin; each checked row turns green once its update call returns.
                module.BackColor = module.Checked ? Color.LightCoral : Color.LightGreen;
            }

            foreach ( var item in mModulesListView.Items)
            {
                // Rows that are not AuListViewItem carry no module and are skipped.
                var module = item as AuListViewItem;

                if (module == null)
                {
                    continue;
                }

                if (module.Checked)
                {
                    mUsbConnection.firmwareUpdate(mLocalCanId, module.module.id, module.module.type);
                }

                module.BackColor = Color.LightGreen;
            }
            
            restart();
        }

        /// <summary>
        /// Reboots the unit, waits 2000 ms on the UI thread, then runs the full load again. The
        /// load can call this method again from its catch block, and mReloadingAfterLoadError
        /// limits that to one nested reload.
        /// </summary>
        private void restart()
        {
            mUsbConnection.restart(mLocalCanId);
            Thread.Sleep(2000);
            onLoadJalbeTiaButtonClicked(null, null);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Mirror rule for the last address. Last set to 0 forces start to 0. Otherwise, if start
        /// exceeds last, start becomes last minus 1. Example: last lowered to 7 while start is 8
        /// gives start 6.
        /// </summary>
        private void totalCanIdNumerInputValueChanged(object sender, EventArgs e)
        {
            if (mTotalCanId.Value == 0)
            {
                mCanId.Value = 0;
                return;
            }

            if (mCanId.Value > mTotalCanId.Value)
            {
                mCanId.Value = mTotalCanId.Value - 1;
            }
        }
    }
}
