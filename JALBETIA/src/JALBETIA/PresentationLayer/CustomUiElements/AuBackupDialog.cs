/*
 * Offers four choices for a control unit. Configure and cancel record a Result and close the form,
 * while create and restore leave it open. Restore reads a saved file and adds one button per CAN
 * id in it, plus one button for all ids. Each of those buttons checks passwords and module types
 * against what AuDeviceManager reports before writing anything. show builds the form, blocks on
 * ShowDialog and then returns the recorded Result.
 */
using JALBETIA.ManagerLayer;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public partial class AuBackupDialog : Form
    {
        public enum Result
        {
            CONFIGURE,
            RESTORE_BACKUP,
            CREATE_BACKUP,
            CANCEL
        }

        /// <summary>
        /// Starts as CANCEL, so closing the window without pressing a button returns CANCEL; only
        /// the configure and cancel handlers change it.
        /// </summary>
        private Result mValue = Result.CANCEL;
        /// <summary>
        /// Gets UI events, hardware status messages and write progress from the create and restore
        /// handlers.
        /// </summary>
        private IAuEventsReceiver mReceiver = null;

        public AuBackupDialog(IAuEventsReceiver receiver)
        {
            InitializeComponent();

            this.mReceiver = receiver;

            // Localized strings replace the placeholder texts set in InitializeComponent, so this
            // must run after it.
            this.mDescription.Text = Resources.Languages.strings._NEW_CONTROL_UNIT_FOUND;
            this.mButtonConfigure.Text = Resources.Languages.strings._CONFIGURE_UNIT;
            this.mButtonCreate.Text = Resources.Languages.strings._CREATE_BACKUP;
            this.mButtonRestore.Text = Resources.Languages.strings._RESTORE_BACKUP;
            this.mButtonCancel.Text = Resources.Languages.strings._CANCEL;

        }

        public Result value { get { return mValue; } }

        /// <summary>
        /// ShowDialog blocks until the form closes, so value is read only after the user's final
        /// choice.
        /// </summary>
        public static Result show(IAuEventsReceiver receiver)
        {
            AuBackupDialog dialog = new AuBackupDialog(receiver);
            dialog.ShowDialog();
            return dialog.value;
        }

        /**
         * Cancel the dialog when clicking on the cancel button.
         * 
         * @param sender
         * @param e
         */
        private void onCancelClicked(object sender, EventArgs e)
        {
            mValue = Result.CANCEL;
            this.Close();
        }

        /**
         * Method triggered when the configure i/o unit button is clicked.
         * 
         * @param sender
         * @param e
         */
        private void onConfigureUnitClicked(object sender, EventArgs e)
        {
            this.mValue = Result.CONFIGURE;
            this.Close();
        }

        /**
         * Method triggered when the create back up button is clicked.
         * 
         * @param sender
         * @param e
         */
        private void onCreateBackUpClicked(object sender, EventArgs e)
        {
            // The form is disabled while the receiver handles the request, which blocks repeat
            // clicks; the form stays open and mValue is unchanged.
            this.Enabled = false;
            mReceiver.uiEventHappened(AuEvents.UiEvents.USER_PRESSED_CREATE_BACKUP, this);
            this.Enabled = true;
        }

        /**
         * Method triggered when the restore back up button is clicked.
         * 
         * @param sender
         * @param e
         */
        private void onRestoreBackupClicked(object sender, EventArgs e)
        {
            this.Enabled = false;
            // remove previous buttons
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                Control c = this.Controls[i];
                if(c is ConfigButton)
                {
                    this.Controls.Remove(c);
                    c.Dispose();
                }
            }
            // Resets the height to 220 before growing it, so repeated restore clicks do not keep
            // enlarging the form.
            this.Size = new System.Drawing.Size(this.Size.Width, 220);
            
            Dictionary<byte, HardwareLayer.Configuration> configurations = FileManager.loadConfiguration(FileManager.openFile());

            // Post-increment spaces the buttons 30 pixels apart: with two file entries they land
            // at y 180 and 210, the all-ids button at 240, and the height goes 220, 250, 280, 310.
            int buttonPosition = 1;
            foreach (KeyValuePair<byte, HardwareLayer.Configuration> entry in configurations)
            {
                this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + 30);
                // Each button carries its own configuration plus the whole loaded dictionary,
                // which restoreBackup needs for the write.
                ConfigButton btn1 = new ConfigButton
                {
                    Text = "CAN ID " + entry.Key.ToString() + " " + Resources.Languages.strings._RESTORE_BACKUP,
                    Location = new System.Drawing.Point(16, 150+buttonPosition++ * 30),
                    Size = new System.Drawing.Size(272, 27),
                    configuration = entry.Value,
                    configurations = configurations
                };
                btn1.Click += new EventHandler(this.restoreBackup);
                this.Controls.Add(btn1);
            }

            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + 30);
            // No single configuration is set here; restoreBackupComplete uses only the dictionary.
            ConfigButton btn2 = new ConfigButton
            {
                Text = "CAN ALL " + Resources.Languages.strings._RESTORE_BACKUP,
                Location = new System.Drawing.Point(16, 150 + buttonPosition++ * 30),
                Size =  new System.Drawing.Size(272, 27),
                configurations = configurations
            };
            btn2.Click += new EventHandler(this.restoreBackupComplete);
            this.Controls.Add(btn2);
            this.Enabled = true;
        }

        private void restoreBackup(object sender, EventArgs e)
        {
            this.Enabled = false;
            ConfigButton btn = sender as ConfigButton;
            if (btn != null)
            {
                HardwareLayer.Configuration conf = btn.configuration;
                bool modulesMatch = true;
                HardwareLayer.Configuration currentConfiguration = null;
                // Only the last entry returned survives the loop; if nothing is returned,
                // currentConfiguration stays null and nothing is written.
                foreach (KeyValuePair<byte, HardwareLayer.Configuration> entry in AuDeviceManager.readConfigurations(true))
                {
                    currentConfiguration = entry.Value;
                }
                if (currentConfiguration != null)
                {

                    // The validation dialog appears only when a password exists; a rejected entry
                    // returns early with the form re-enabled.
                    if (Password.hasPassword(currentConfiguration) && !Password.showPasswordValidationDialog(currentConfiguration))
                    {
                        this.Enabled = true;
                        return;
                    }

                    // Compares backup modules position by position; a backup with more modules
                    // than the device fails, but extra device modules beyond the backup are not
                    // checked.
                    for (int i = 0; i < conf.modules.Count; i++)
                    {
                        if (i >= currentConfiguration.modules.Count || conf.modules[i].type != currentConfiguration.modules[i].type)
                        {
                            modulesMatch = false;
                        }
                    }
                    
                    if (!modulesMatch)
                    {
                        MessageBox.Show("#ModulesDoNotMatch", Resources.Languages.strings._INFORMATION);
                    }
                    else
                    {
                        // Passes the full dictionary with only this button's CAN id.
                        AuDeviceManager.forceWriteConfiguration(btn.configurations, conf.canId, mReceiver);
                    }
                }
            }
            this.Enabled = true;
        }

        private void restoreBackupComplete(object sender, EventArgs e)
        {
            this.Enabled = false;
            // Posts a status first; early returns below skip the finishing status.
            mReceiver.hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, Resources.Languages.strings._RESTORE_BACKUP, false);
            ConfigButton btn = sender as ConfigButton;
            if (btn != null)
            {
                bool modulesMatch = true;
                // Each device configuration is password-checked in turn, so one rejection stops
                // the whole restore before any write.
                foreach (KeyValuePair<byte, HardwareLayer.Configuration> currentConfiguration in AuDeviceManager.readConfigurations(false))
                {
                    if (Password.hasPassword(currentConfiguration.Value) && !Password.showPasswordValidationDialog(currentConfiguration.Value))
                    {
                        this.Enabled = true;
                        return;
                    }
                    // A device CAN id absent from the backup fails the match; backup ids with no
                    // device are not checked.
                    if (!btn.configurations.ContainsKey(currentConfiguration.Key))
                    {
                        modulesMatch = false;
                    }
                    else
                    {
                        HardwareLayer.Configuration conf = btn.configurations[currentConfiguration.Key];

                        // This direction is the reverse of restoreBackup: a device with more
                        // modules than its backup fails.
                        for (int i = 0; i < currentConfiguration.Value.modules.Count; i++)
                        {
                            if (i >= conf.modules.Count || currentConfiguration.Value.modules[i].type != conf.modules[i].type)
                            {
                                modulesMatch = false;
                            }
                        }
                    }
                    // The first mismatching id shows a message and returns, so writeConfigurations
                    // runs only when every id matched.
                    if (!modulesMatch)
                    {
                        MessageBox.Show("CAN " + currentConfiguration.Key +":" + Resources.Languages.strings._CONFIGURATIONS_DO_NOT_MATCH, Resources.Languages.strings._INFORMATION);
                        this.Enabled = true;
                        return;
                    }
                }
                AuDeviceManager.writeConfigurations(btn.configurations, mReceiver);
            }
            // Also reached when the sender is not a ConfigButton, in which case nothing was
            // written.
            mReceiver.hardwareEventHappened(AuEvents.HardwareEvents.NEW_STATUS, Resources.Languages.strings._FINISH_SAVING, false);
            this.Enabled = true;
        }

    }
}
