/*
 * Shows a modal licence-activation dialog and decides which licence the program runs under.
 * CheckLic first asks SerialCode whether a stored registration passes. If it does not, CheckLic
 * opens the dialog. There on_load fills a read-only activation code from the C: volume serial, and
 * authorizationButtonClick checks the typed key against that code and stores the accepted licence
 * in lc. After the dialog closes, CheckLic reads lc through GetLic, asks the application to exit
 * when nothing came back, and merges the result with a temporary licence kept in static state. The
 * static fields internalLic, tempLic and password are shared by all calls and instances, so
 * earlier CheckLic calls and key entries change the results of later ones.
 */
using JALBETIA.ManagerLayer;
using JALBETIA.PresentationLayer.CustomUiElements;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ProductRegistration
{
    /// <summary>
    /// Modal WinForms dialog for entering a licence key. CheckLic creates a new instance whenever
    /// the stored registration fails its check, shows it with ShowDialog, reads lc and disposes it.
    /// lc and the controls therefore only matter between construction and Dispose. The static
    /// members at the end of the class hold the state that lasts between dialogs.
    /// </summary>
    internal sealed class Registration : Form
    {
        /// <summary>
        /// White container placed at (20, 20) that holds every label, both text boxes and both
        /// pictures. The OK and Cancel buttons sit directly on the form below it, at y = 280,
        /// outside the panel's 240-pixel height.
        /// </summary>
        private AuPanel auPanel1;
        /// <summary>
        /// Wired to cancelButtonClick in InitializeComponent. After an accepted key its text is
        /// replaced with regend.
        /// </summary>
        private AuButton cancelButton;
        /// <summary>
        /// Caption above the key box (textBox1), built from the localized licence-key string plus a
        /// colon.
        /// </summary>
        private Label label1;
        /// <summary>
        /// Full-width centred footer at the bottom of the panel that shows the localized
        /// authorization instruction.
        /// </summary>
        private Label label2;
        /// <summary>
        /// Shows the localized word for "example" followed by a fixed sample of the key layout. It
        /// is placed just under the key box.
        /// </summary>
        private Label label3;
        /// <summary>
        /// Two-line crimson message area, hidden at start. authorizationButtonClick shows it with
        /// the error text when a key is rejected, or replaces its text with regok when a key is
        /// accepted.
        /// </summary>
        private Label label4;
        /// <summary>
        /// Caption above the read-only activation code box (textBox2).
        /// </summary>
        private Label label5;
        /// <summary>
        /// Licence accepted in this dialog instance. Only authorizationButtonClick assigns it, and
        /// only when the key passes and is not outranked by internalLic. Callers read it through
        /// GetLic.
        /// </summary>
        private LicContain lc;
        /// <summary>
        /// Wired to authorizationButtonClick, so every click runs a full key check with a fresh
        /// SerialCode.
        /// </summary>
        private AuButton okButton;
        /// <summary>
        /// Lock image, always visible at (20, 36).
        /// </summary>
        private PictureBox pictureBox1;
        /// <summary>
        /// Unlock image at exactly the same position and size as pictureBox1. It starts hidden and
        /// is shown on top of the lock only after a key is accepted.
        /// </summary>
        private PictureBox pictureBox2;
        /// <summary>
        /// Key entry box. CharacterCasing.Upper converts typed letters to upper case as they are
        /// entered, so Text never contains lower-case letters.
        /// </summary>
        private TextBox textBox1;
        /// <summary>
        /// Read-only box for the activation code. on_load fills it, and authorizationButtonClick
        /// passes its text as the third argument to CheckRegistration, so the key is checked
        /// against what the user sees here.
        /// </summary>
        private TextBox textBox2;
        /// <summary>
        /// Set by on_load to the first eight characters of the C: volume serial.
        /// </summary>
        private string cms = "";
        /// <summary>
        /// Text put on the cancel button once a key has been accepted.
        /// </summary>
        private string regend = "";
        /// <summary>
        /// Success text shown in label4, after a leading newline, once a key has been accepted.
        /// </summary>
        private string regok = "";

        /// <summary>
        /// Only builds the controls. The activation code is filled later by on_load, when the Load
        /// event fires as the form is first shown.
        /// </summary>
        public Registration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds every control, places it at fixed pixel positions and sizes, sets captions
        /// through Languages.getString, and hooks the Click and Load handlers. Layout is suspended
        /// on the panel and the form while properties are set and resumed at the end, so positions
        /// are applied in one pass. The form is a fixed, centred dialog without minimize or
        /// maximize boxes, so the user cannot resize it.
        /// </summary>
        private void InitializeComponent()
        {
            auPanel1 = new JALBETIA.PresentationLayer.CustomUiElements.AuPanel();
            textBox2 = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            label4 = new System.Windows.Forms.Label();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            label3 = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            okButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            cancelButton = new JALBETIA.PresentationLayer.CustomUiElements.AuButton();
            auPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            SuspendLayout();
            // 
            // auPanel1
            // 
            auPanel1.BackColor = System.Drawing.Color.White;
            auPanel1.Controls.Add(textBox2);
            auPanel1.Controls.Add(label5);
            auPanel1.Controls.Add(pictureBox1);
            auPanel1.Controls.Add(label4);
            auPanel1.Controls.Add(pictureBox2);
            auPanel1.Controls.Add(label3);
            auPanel1.Controls.Add(textBox1);
            auPanel1.Controls.Add(label2);
            auPanel1.Controls.Add(label1);
            auPanel1.Location = new System.Drawing.Point(20, 20);
            auPanel1.Name = "auPanel1";
            auPanel1.Size = new System.Drawing.Size(661, 240);
            auPanel1.TabIndex = 4;
            // 
            // textBox2
            // 
            textBox2.BackColor = System.Drawing.Color.White;
            textBox2.Location = new System.Drawing.Point(183, 44);
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            textBox2.Size = new System.Drawing.Size(458, 20);
            textBox2.TabIndex = 5;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(180, 24);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(160, 21);
            label5.TabIndex = 6;
            label5.Text = JALBETIA.ManagerLayer.Languages.getString("_ACTIVATION_CODE");
            // 
            // pictureBox1
            // 
            pictureBox1.Image = global::JALBETIA.Properties.Resources.Lock;
            pictureBox1.Location = new System.Drawing.Point(20, 36);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(140, 152);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;

            // 
            // label4
            // 
            label4.ForeColor = System.Drawing.Color.Crimson;
            label4.Location = new System.Drawing.Point(180, 159);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(461, 44);
            label4.TabIndex = 4;
            label4.Text = JALBETIA.ManagerLayer.Languages.getString("_LICENSE_KEY_ERROR_MESSAGE");
            label4.Visible = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = (System.Drawing.Image)JALBETIA.Properties.Resources.UnLock;
            pictureBox2.Location = new System.Drawing.Point(20, 36);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(140, 152);
            pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox2.TabIndex = 1;
            pictureBox2.TabStop = false;
            pictureBox2.Visible = false;
            // 
            // label3
            // 
            label3.ForeColor = System.Drawing.Color.FromArgb(100, 100, 99);
            label3.Location = new System.Drawing.Point(267, 125);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(460, 21);
            label3.TabIndex = 3;
            label3.Text = JALBETIA.ManagerLayer.Languages.getString("_EXAMPLE") + ": 12345-12345-12345-12345-12345-12345-12345-12345-12345-12345";
            // 
            // textBox1
            // 
            textBox1.BackColor = System.Drawing.Color.White;
            textBox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            textBox1.Location = new System.Drawing.Point(183, 102);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(458, 20);
            textBox1.TabIndex = 0;
            // 
            // label2
            // 
            label2.ForeColor = System.Drawing.Color.FromArgb(100, 100, 99);
            label2.Location = new System.Drawing.Point(0, 203);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(661, 37);
            label2.TabIndex = 2;
            label2.Text = JALBETIA.ManagerLayer.Languages.getString("_COMPLETE_AUTHORIZATION");
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(180, 81);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(160, 21);
            label1.TabIndex = 1;
            label1.Text = JALBETIA.ManagerLayer.Languages.getString("_LICENSE_KEY") + ":";
            // 
            // okButton
            // 
            okButton.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            okButton.FlatAppearance.BorderSize = 0;
            okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            okButton.ForeColor = System.Drawing.Color.White;
            okButton.Location = new System.Drawing.Point(421, 280);
            okButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            okButton.Name = "button2";
            okButton.Size = new System.Drawing.Size(120, 48);
            okButton.TabIndex = 3;
            okButton.Text = JALBETIA.ManagerLayer.Languages.getString("_AUTHORIZATION");
            okButton.UseVisualStyleBackColor = false;
            okButton.Click += new System.EventHandler(authorizationButtonClick);
            // 
            // cancelButton
            // 
            cancelButton.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            cancelButton.FlatAppearance.BorderSize = 0;
            cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cancelButton.ForeColor = System.Drawing.Color.White;
            cancelButton.Location = new System.Drawing.Point(561, 280);
            cancelButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            cancelButton.Name = "button1";
            cancelButton.Size = new System.Drawing.Size(120, 48);
            cancelButton.TabIndex = 2;
            cancelButton.Text = JALBETIA.ManagerLayer.Languages.getString("_CANCEL");
            cancelButton.UseVisualStyleBackColor = false;
            cancelButton.Click += new System.EventHandler(cancelButtonClick);
            // 
            // Registration
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            AutoSize = true;
            BackColor = System.Drawing.Color.FromArgb(157, 196, 225);
            ClientSize = new System.Drawing.Size(708, 349);
            Controls.Add(auPanel1);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Registration";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = JALBETIA.ManagerLayer.Languages.getString("_AUTHORIZATION");
            Load += new System.EventHandler(on_load);
            auPanel1.ResumeLayout(false);
            auPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Read by CheckLic after ShowDialog has returned, when the handlers have finished and lc
        /// holds its final value for this instance.
        /// </summary>
        public LicContain GetLic()
        {
            // Null until a key has been accepted in this dialog instance. A cancelled dialog
            // therefore yields null, which CheckLic treats as a reason to exit.
            return lc;
        }

        /// <summary>
        /// Returns the licence the program should run under. If no stored registration passes the
        /// check, it shows this dialog modally. Afterwards it merges the result with any temporary
        /// licence kept from earlier calls in this process.
        /// </summary>
        internal static LicContain CheckLic()
        {
            // Each call builds its own SerialCode. The parameterless CheckRegistration checks
            // registration data that is already stored, with no key typed by the user.
            SerialCode serialCode = new SerialCode();
            // Every path below either assigns a licence here or returns early, so the merge steps
            // after the if/else always see a non-null value.
            LicContain licContain = null;
            // A failed stored check is the only way the dialog is shown. When the stored
            // registration passes, the user sees no UI at all.
            if (!serialCode.CheckRegistration())
            {
                // A fresh dialog is created per call, so lc always starts out null here.
                Registration registration = new Registration();
                // ShowDialog blocks this thread until one of the button handlers sets DialogResult
                // or the user closes the window. Closing it by the title bar also leaves lc null.
                registration.ShowDialog();
                // Read before Dispose, because lc is an instance field of the dialog.
                licContain = registration.GetLic();
                // GetLic is read before Dispose because the field lives on the disposed instance.
                // The cancel button closes the form with DialogResult.Cancel, which ends ShowDialog.
                registration.Dispose();
                // Null means the user cancelled, or the dialog closed without storing a licence.
                // The method returns null to the caller right after requesting the exit.
                if (licContain == null)
                {
                    // Application.Exit asks the message loops to end but does not stop this
                    // method. The explicit return is needed so the merge code below never runs
                    // with a null licence.
                    Application.Exit();
                    // Callers must handle a null result, because it is returned on this path only,
                    // right after the exit request.
                    return null;
                }
                // Unlike the null case, no return follows this exit request. The method therefore
                // still merges and returns this licence. Licences built by
                // authorizationButtonClick are always constructed with true as the first argument.
                if (!licContain.getValID())
                {
                    // After this call the method continues to the tempLic merge below.
                    Application.Exit();
                }
            }
            else
            {
                // The stored registration is valid, so the type and level come straight from the
                // stored data without user interaction.
                licContain = new LicContain(true, serialCode.getLicType(), serialCode.getLicLevel());
            }
            // A temporary licence seen earlier in this process wins when its level is strictly
            // higher. A later check against a lower stored licence therefore keeps the higher
            // temporary level. Equal levels keep the newly found licence.
            if (tempLic != null && (int)tempLic.getLicLevel() > (int)licContain.getLicLevel())
            {
                // Example: with tempLic at level 2 and the new licence at level 1, 2 > 1 holds, so
                // the level-2 temporary licence is returned. With both at level 2 the new licence
                // is kept.
                licContain = tempLic;
            }
            // Only temporary licences above level 0 are remembered, and this runs after the
            // override above. The remembered one is thus the highest temporary licence seen, or
            // the same object again.
            if (licContain.getLicType() == LicenseType.temporarily && (int)licContain.getLicLevel() > 0)
            {
                // When the override above has just chosen tempLic, this assignment stores the same
                // object again and leaves the state unchanged.
                tempLic = licContain;
            }
            // Cached for authorizationButtonClick, which compares a newly entered key against the
            // licence already in force.
            internalLic = licContain;
            // The returned object is the same one stored in internalLic, and possibly in tempLic,
            // so later readers share the same reference.
            return licContain;
        }

        /// <summary>
        /// Passwords longer than 9 characters are reported as empty, so callers see "" both when
        /// none is set and when it is too long.
        /// </summary>
        internal static string GetCurrentPW()
        {
            // Example: "123456789" (9 characters) is returned as is, while "1234567890" (10
            // characters) gives "". Length is read directly, so the stored value must not be null.
            if (password.Length > 9)
            {
                return "";
            }
            // With the initial value and no setPassword call, this returns "".
            return password;
        }

        /// <summary>
        /// Each call builds a new SerialCode, so the date reflects whatever registration data it
        /// reads at that moment.
        /// </summary>
        internal static string GetExpirDate()
        {
            // No caching: every call builds a new SerialCode.
            SerialCode serialCode = new SerialCode();
            // The format of the returned string is set by SerialCode.GetDate and is passed through
            // unchanged.
            return serialCode.GetDate();
        }

        /// <summary>
        /// This reads the level from stored registration only. Any temporary licence held in
        /// tempLic is not considered, unlike CheckLic.
        /// </summary>
        internal static LicenseLevel getLicenseLevel()
        {
            // A new SerialCode per call, so the level reflects what is stored right now, even if a
            // temporary key was entered earlier in the process.
            SerialCode serialCode = new SerialCode();
            // Unlike CheckLic, this path never shows the dialog and never requests an exit when
            // nothing valid is stored. It returns whatever level SerialCode reports.
            return serialCode.getLicLevel();
        }

        /// <summary>
        /// Stores the value with no checks. The length limit is applied only when GetCurrentPW
        /// reads it.
        /// </summary>
        internal static void setPassword(string newPassword)
        {
            // Static, so the new value is seen by every later GetCurrentPW call in the process,
            // whichever dialog instance is open.
            password = newPassword;
        }

        /// <summary>
        /// Validates the typed key against the activation code shown in textBox2. The key box
        /// forces upper case, so the check always receives an upper-case key.
        /// </summary>
        private void authorizationButtonClick(object sender, EventArgs e)
        {
            // getLicType and getLicLevel below are read from this same object after
            // CheckRegistration has run. They describe the key that was just checked.
            SerialCode serialCode = new SerialCode();
            try
            {
                // Passes the typed, upper-cased key and the displayed activation code. A false
                // result goes to the rejection branch, which closes the dialog, so each dialog
                // instance accepts only one attempt.
                if (serialCode.CheckRegistration(textBox1.Text, false, textBox2.Text))
                {
                    // If a licence already in force has a strictly higher level than the entered
                    // key, the dialog closes with OK. In that case nothing is saved and lc is left
                    // unchanged.
                    if (internalLic != null && (int)internalLic.getLicLevel() > (int)serialCode.getLicLevel())
                    {
                        // Example: internalLic at level 2 and an entered key at level 1 give 2 >
                        // 1, so this branch runs. Since lc is not set, GetLic returns its earlier
                        // value, which is null for a dialog freshly created by CheckLic.
                        DialogResult = DialogResult.OK;
                        // Returning here skips the file save, the success label and the unlock
                        // image, and leaves tempLic unchanged.
                        return;
                    }
                    // Only licence type value 0 is written to file. Other types, including
                    // temporary ones, stay in memory for this process.
                    if ((int)serialCode.getLicType() == 0)
                    {
                        // Saving comes before lc is built. If SaveToFile throws, the exception
                        // leaves the handler through the finally block with lc still unset.
                        serialCode.SaveToFile("");
                    }
                    // The first argument is always true on this path. The type and level are the
                    // ones SerialCode reported for the accepted key.
                    lc = new LicContain(true, serialCode.getLicType(), serialCode.getLicLevel());
                    // The leading newline moves the success text down a line inside the two-line
                    // error label that is reused for it.
                    label4.Text = "\n" + regok;
                    // The crimson label is used for success text as well, so it changes from
                    // hidden to visible with the regok message.
                    label4.Visible = true;
                    // After success the cancel button shows regend, but the dialog closes anyway
                    // once DialogResult is set below.
                    cancelButton.Text = regend;
                    // The unlock image sits at the same position as the lock image. Making it
                    // visible on top shows the unlocked state without hiding the lock image.
                    pictureBox2.Visible = true;
                    // This follows the same rule as in CheckLic, so a temporary key entered here
                    // also raises the level for later CheckLic calls.
                    if (lc.getLicType() == LicenseType.temporarily && (int)lc.getLicLevel() > 0)
                    {
                        // The check runs against lc after it was built, so only temporary keys
                        // above level 0 become shared process state.
                        tempLic = lc;
                    }
                    // Setting DialogResult on a modal form makes it close once this handler
                    // returns. The success text and unlock image are shown only until then, and
                    // ShowDialog in CheckLic then continues.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // The key is rejected. Setting DialogResult to Cancel closes the modal dialog,
                    // so with lc still null the caller exits.
                    label4.Visible = true;
                    // label4 is made visible just before the dialog closes, so the error text is
                    // shown only until ShowDialog returns.
                    DialogResult = DialogResult.Cancel;
                }
            }
            finally
            {
                // Only the local variable is cleared. lc and the static fields keep what was
                // assigned above.
                serialCode = null;
            }
        }

        /// <summary>
        /// Closes the modal dialog with Cancel, as a refused key does, without setting lc, so the caller receives null.
        /// </summary>
        private void cancelButtonClick(object sender, EventArgs e)
        {
            // Both a cancelled dialog and a rejected key reach CheckLic with lc null, so the two
            // cases cannot be told apart from the result.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds the machine-bound activation code from the C: volume serial. The serial must be
        /// at least 8 characters long, or Substring throws and the form fails to load.
        /// </summary>
        private void on_load(object sender, EventArgs e)
        {
            // Runs once, when the form is first shown by ShowDialog. If GetVolumeSerial throws, or
            // returns fewer than 8 characters, the exception reaches the Load event and the
            // activation code stays empty.
            SerialCode serialCode = new SerialCode();
            // cms holds the first 8 characters of the serial, taken as two 4-character pieces. For
            // example, a serial "ABCDEFGH" gives "ABCDEFGH".
            cms = serialCode.GetVolumeSerial("C").Substring(0, 4) + serialCode.GetVolumeSerial("C").Substring(4, 4);
            // The displayed code is the full serial followed by its first 8 characters. For
            // example, "ABCDEFGH" shows as "ABCDEFGHABCDEFGH". The serial is read again for each
            // piece rather than cached.
            this.textBox2.Text = serialCode.GetVolumeSerial("C") + serialCode.GetVolumeSerial("C").Substring(0, 4) + serialCode.GetVolumeSerial("C").Substring(4, 4);
        }
        /// <summary>
        /// Maps each configurable module item to whether it is shown. Every entry starts out false.
        /// Keys must be unique, or the static initializer throws when the class is first used.
        /// </summary>
        public static Dictionary<JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE, bool> VISIBILITY = new Dictionary<JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE, bool>
        {
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.NAME ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.FIRMWARE_VERSION ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.AVAILABLE_FIRMWARE_DATE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.FIRMWARE_DATE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.HARDWARE_REVISION ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_LOGFILTER ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_LOGGING_TEXT ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_CAN_ADDRESS ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_CAN_LAST_ADDRESS ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_CONSIDER_DAYLIGHT_SAVING_TIME ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_MAINTENANCE_ENABLED ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_MAINTENANCE_PAST_BEHAVIOUR ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_CHARGING_CHARACTERISTICS ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_VOLTAGE_BATTERY ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_VOLTAGE_UNIT ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_CURRENT_CONTROL_VOLTAGE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_CURRENT_BATTERY_CHARGE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_PME_COUNT ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_BATTERY_TYPE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_AKKU_SURVEILLANCE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_POWER_SURVEILLANCE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_POWER_FAIL_DELAY_TIME ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_1 ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_2 ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_DURATION_CHARGE_PHASE ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_FAULT_ALARM ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_ALARM_BEHAVIOUR ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.PM_POWER_FAILURE_DELAY ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_CONTROL_VOLTAGE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_CURRENT_BGU_OPEN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_1 ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_CURRENT_SMOKE_DETECTOR_2 ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_CURRENT_BGU_CLOSE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_STATE_SWITCHES ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_ALARM ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_OPERATION ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_ERROR ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_TRIGGER ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_PERMANENT ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SWITCHING_BEHAVIOUR_TIMED ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_SIGNAL_BEHAVIOUR ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_DURATION ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_1 ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_BMZ_SIGNAL_LINE_2 ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SHEV_10_SEC_OVERRIDE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SHEV_CLOSE_CLOSED_CIRCUIT_BEHAVIOUR_PRIO ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SHEV_CLOSE_CLOSED_CIRCUIT_BEHAVIOUR_WINDOWS ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_FRONT_BTN_DOES_RESET ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SHEV_RESET_SMDL_ON_RESET ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_1_SURVEILLANCE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_SMOKE_DETECTOR_LINE_2_SURVEILLANCE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_OPEN_SURVEILLANCE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_BREAK_GLASS_UNIT_RESET_SURVEILLANCE ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_OPEN_SUSTAIN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_OPEN_SUSTAIN_W_STOP ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_OPEN_DEADMAN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_OPEN_STEP_AUTO ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_CLOSE_SUSTAIN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_CLOSE_SUSTAIN_W_STOP ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_VENT_MODE_CLOSE_DEADMAN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.CM_STEP_AUTOMATIC_DURATION ,  false },

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_V_SUPPLY_PLUS ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_V_SUPPLY_MINUS ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_CONTROL_VOLTAGE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_CLAMP_1_DRIVE_LINE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_CLAMP_2_DRIVE_LINE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_DRIVE_MONITORING ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_STATE_SWITCH ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_STATE_END_POSITION_DRIVE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_CYCLES ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OUTPUT_CLOSE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OUTPUT_OPEN ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_DRIVE_LINE ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_TIPTRONIC_MODULE_ID ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.MM_ENABLE_DM_AFTERCLOCKING ,  false },
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_SUSTAIN_W_STOP,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_DEADMAN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_OPEN_STEP_AUTO,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_SUSTAIN_W_STOP,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_MODE_CLOSE_DEADMAN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_RUNTIME,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_VENT_DURATION,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_ON_DELAY,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_TURN_DELAY,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OFF_DELAY,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_1,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_NOTIFICATION_CONTACT_2,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_OPERATION_MODE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_DGB_DURATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_V_SUPPLY_PLUS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_V_SUPPLY_MINUS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CONTROL_VOLTAGE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CLAMP_1_DRIVE_LINE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CLAMP_2_DRIVE_LINE,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CONTROL_INPUT_1,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CONTROL_INPUT_2,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STATE_SWITCH,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STATE_END_POSITION_DRIVE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STATE_LK3,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_1,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_STROKE_EVALUATION_REACTION_2,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_CURRENT_SPEED,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENT_MODE_OPEN_SUSTAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENT_MODE_OPEN_SUSTAIN_W_STOP,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENT_MODE_OPEN_STEP_AUTO,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENT_MODE_CLOSE_SUSTAIN_W_STOP,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_ALLOWED_WIND_DIRECTION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_USE_ANALOG_INPUT,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_LOWER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_HIGHER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_HYSTERESE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_USE_RUNTIME_MODE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_DRIVES_CLOSE_AFTER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_DRIVES_CLOSE_TO_POSITION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_DRIVES_CLOSE_WITH_SPEED,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_STATE_RESET,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_CONTROL_VOLTAGE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R1_TIMER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R2_TIMER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R3_TIMER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R4_TIMER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R5_TIMER,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_COLLECTED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_FAULT_EVALUATION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_FAULT_TARGETS,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_TIMED_SIGNAL,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.RM_R6_TIMER,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_EXPECTED_WINDOW_COUNT,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_POWER_MANAGEMENT,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_ONE_BEHAVIOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_OPEN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_ONE_SELFSUSTAIN_DEADMAN_CLOSE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_TWO_BEHAVIOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_OPEN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_TWO_SELFSUSTAIN_DEADMAN_CLOSE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_THREE_BEHAVIOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_OPEN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_THREE_SELFSUSTAIN_DEADMAN_CLOSE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_VENTILATION_SWITCHE_FOUR_BEHAVIOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_OPEN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.TTM_SWITCH_FOUR_SELFSUSTAIN_DEADMAN_CLOSE,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_WIND_FORCE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_THRESHOLD,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_WIND_SENSOR_ACTIVE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_WIND_SENSOR_MODE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_RAIN_SENSOR_ACTIVE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_RAIN_SENSOR_MODE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_USE_WIND_DIRECTION_INDICATOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_HIGH_THRESHOLD,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_MIDDLE_THRESHOLD,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_LOWER_THRESHOLD,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_THRESHOLD_SELECTED,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_SWITCH_ON_DELAY,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.WM_SWITCH_OFF_DELAY,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_FAULT,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_SHEV,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_SERVICE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_RAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_INPUT_RAIN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_WIND_THRESHOLD,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_INPUT_WIND,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_OUTPUT_WIND_SPEED,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_1,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_2,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_3,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_4,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_5,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_6,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_7,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_8,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_9,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_10,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_11,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_12,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_13,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_14,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_15,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IMK_SWITCH_OBJECT_16,  false},

            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_VENTILATION_SWITCHES_BEHAVIOR,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_DEADMAN_SELFSUSTAIN_OPEN,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_DEADMAN_SELFSUSTAIN_CLOSE,  false},
            { JALBETIA.ManagerLayer.Models.Modules.ConfigItems.MODULE.IDM_GB_SWITCHMODE,  false},

        };
        /// <summary>
        /// These static fields are shared by every dialog instance and last for the whole process.
        /// They are never reset here.
        /// </summary>
        private static LicContain internalLic = null;
        /// <summary>
        /// Starts as an empty string, so GetCurrentPW returns "" until setPassword stores something
        /// else.
        /// </summary>
        private static string password = "";
        /// <summary>
        /// Holds the highest temporary licence above level 0 seen so far in the process. It is
        /// written by CheckLic and authorizationButtonClick.
        /// </summary>
        private static LicContain tempLic = null;
    }
}
