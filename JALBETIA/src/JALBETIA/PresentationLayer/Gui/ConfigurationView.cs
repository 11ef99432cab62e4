/*
 * Main window for configuring control units. InitializeComponent builds the controls, loadContent
 * fills the left-hand module list from configuration entries, and the right-hand content panel
 * shows either one module view or one tab control of event groups. Button clicks, menu choices,
 * module controller events and hardware notifications become AuEvents values and are passed to
 * each receiver in mAuEventsReceiver. That list is the only route from this window back to the
 * program logic. Before the content changes, canSwitchView runs the event group plausibility check
 * and may ask the user. inLoadingState blocks the window behind a splash screen, and
 * setButtonAccess gates unit actions by licence level and loaded module types.
 */
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Dialogs;
using JALBETIA.PresentationLayer.Views.Modules;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using JALBETIA.HardwareLayer;
using ProductRegistration;
using JALBETIA.ManagerLayer.Controllers.Modules;

namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Main window. It holds the module list on the left and the content area on the right, and
    /// relays UI, hardware and module events to every registered IAuEventsReceiver.
    /// </summary>
    public class ConfigurationView : Form, IAuControlEventHandler, IAuEventsReceiver
    {
        /// <summary>
        /// Set once in the constructor. It is read when the status strip is coloured and when
        /// onUpdateButtonClicked picks the update path.
        /// </summary>
        private bool mIsUnstable;
        /// <summary>
        /// Filled in InitializeComponent. It must exist before inLoadingState runs, and it holds
        /// both top-level menus as well as their entries.
        /// </summary>
        private List<ToolStripMenuItem> mCUOnlyMenuElements;

        public ConfigurationView(bool isUnstable = false)
        {
            this.Icon = Properties.Resources.App;

            // Creates every control and fills mCUOnlyMenuElements. The statusStrip1 step below
            // needs it, because statusStrip1 is null until this has run.
            this.InitializeComponent();

            this.mIsUnstable = isUnstable;

            // A red status strip marks an unstable build.
            if (mIsUnstable) { this.statusStrip1.BackColor = Color.Red; }

            // Module events are forwarded only to receivers registered so far. Anything raised
            // before registerAuEventsReceiver is dropped.
            ModuleManager.getInstance().moduleController.addEventHandler(this.handelModuleEvent);
        }

        #region eventHandler and var

        /// <summary>
        /// Filled only by registerAuEventsReceiver and never emptied here. A receiver added twice
        /// gets each event twice.
        /// </summary>
        private List<IAuEventsReceiver> mAuEventsReceiver = new List<IAuEventsReceiver>();
        private List<IConfigurationViewEventReceiver> mEventReceivers = new List<IConfigurationViewEventReceiver>();
        /// <summary>
        /// Created together with the form and reused: inLoadingState shows and hides this one
        /// instance and never recreates it.
        /// </summary>
        private SplashScr mSplashScreen = new SplashScr();

        /// <summary>
        /// Only looks at tab controls placed directly in mContentWrapper. With no group lacking
        /// sensors or actors it returns true without asking. Otherwise the names are joined as "A,
        /// B" and it returns false only when the user answers No.
        /// </summary>
        public bool checkIfAllGroupsArePlausible() {
          
            // Names from all containers are collected as they come. A name returned by two
            // containers appears twice in the message.
            List<string> modelsWithoutSensorActors = new List<string>();

            foreach (Control control in this.mContentWrapper.Controls) {
                ocTabControl tabControl = control as ocTabControl;

                if (tabControl != null) {
                    // Tab pages that are not EventGroupContainerBase are skipped and add no names.
                    foreach (Control tabPage in tabControl.TabPages) {
                        EventGroupContainerBase container = tabPage as EventGroupContainerBase;

                        if (container != null) {
                            modelsWithoutSensorActors.AddRange(container.checkModelsWithoutSensorActors());
                        }
                    }
                }
            }

            if (modelsWithoutSensorActors.Count > 0 ) {
                string mods = "";

                // The separator goes before every name except the first. For example, A, B, C
                // gives "A" first, then "A, B", then "A, B, C".
                foreach (string model in modelsWithoutSensorActors) {
                    if (mods != "") { mods += ", "; }

                    mods += model;
                }

                string msg = Resources.Languages.strings._EVENT_GROUP_S
                        + " '" + mods + "' "
                        + Resources.Languages.strings._HAS_NO_SENSOR_ACTORS_AND_WILL_BE_DELETED
                        + " " + Resources.Languages.strings._DO_YOU_WANT_TO_CONTINUE;
                string caption = Resources.Languages.strings._UNUSED_EVENTGROUP;
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;

                // Any answer other than No falls through and returns true.
                if (MessageBox.Show(msg, caption, buttons) == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }
  
    
        /// <summary>
        /// Does the same forwarding as uiEventHappened. A receiver that calls
        /// registerAuEventsReceiver from inside its callback changes the list while foreach runs,
        /// and foreach then throws InvalidOperationException.
        /// </summary>
        public void eventHappend(AuEvents.UiEvents eventType, object sender)
        {
            // Receivers are called in registration order. With none registered the event is lost.
            foreach (IAuEventsReceiver eventReceiver in mAuEventsReceiver)
            {
                eventReceiver.uiEventHappened(eventType, sender);
            }
        }
        
        public void handelModuleEvent(object sender, EventArgs e) {
            // Only ModuleEventArgs are forwarded, with the model passed on as sender.
            ModuleEventArgs args = e as ModuleEventArgs;

            if (args != null) {
                this.eventHappend(args.uiEvent, args.model);
            }
        }


        /// <summary>
        /// The window shows nothing itself. message and value reach the receivers unchanged, with
        /// "" and false when the caller omits them.
        /// </summary>
        public void hardwareEventHappened(AuEvents.HardwareEvents auEvent, string message = "", bool value = false)
        {
            foreach (IAuEventsReceiver eventReceiver in mAuEventsReceiver)
            {
                eventReceiver.hardwareEventHappened(auEvent, message, value);
            }
        }

        /// <summary>
        /// The listener object is handed on as sender, so receivers can tell which listener raised
        /// the event.
        /// </summary>
        public void hardwareListenerEventHappened(AuEvents.HardwareEvents auEvent, TorteDexListener sender)
        {
            foreach (IAuEventsReceiver eventReceiver in mAuEventsReceiver)
            {
                eventReceiver.hardwareListenerEventHappened(auEvent, sender);
            }
        }

        /// <summary>
        /// If the user cancels the clear in clearUI, the old list and button states remain and
        /// UI_LOADING_FINISHED is not raised. The byte key is not used. Units are added in the
        /// dictionary's enumeration order.
        /// </summary>
        public void loadContent(Dictionary<byte, Configuration> configurations)
        {
            //remove old content
            if (!clearUI()) return;

            // The wrapper stays disabled while control units are added, one per configuration
            // entry.
            this.mModuleWrapper.Enabled = false;

            foreach (KeyValuePair<byte,Configuration> configuration in configurations)
            {
                this.mModuleWrapper.addJalbeTia(configuration.Value.modules, ModuleManager.getInstance().moduleController);
            }

            this.mModuleWrapper.Enabled = true;


            // Actions are offered only with a licence level above 0.
            setButtonAccess(SerialCode.getLicenseLevel() > 0);
            // Raised last so receivers see the filled module list.
            this.eventHappend(AuEvents.UiEvents.UI_LOADING_FINISHED, this);
        }

        /// <summary>
        /// No null check is done. A null entry makes the next forwarding loop throw
        /// NullReferenceException.
        /// </summary>
        public void registerAuEventsReceiver(IAuEventsReceiver configurator) { this.mAuEventsReceiver.Add(configurator); }


        /// <summary>
        /// The event group buttons change Visible, so they disappear, while the unit action buttons
        /// change Enabled and stay visible but greyed out.
        /// </summary>
        public void setButtonAccess(bool isAccesable)
        {
            this.mButtonRWA.Visible = isAccesable;
            this.mButtonVent.Visible = isAccesable;
            // Weather needs a licence and at least one WM or IMK module. Changing its visibility
            // triggers the layout shift in onVisibleChanged.
            this.mButtonWeather.Visible = isAccesable &&
                (ModuleManager.getInstance().containsModuleOfType(StandardModuleModel.ModuleType.WM) ||
                ModuleManager.getInstance().containsModuleOfType(StandardModuleModel.ModuleType.IMK));
            this.mButtonTime.Visible = isAccesable;

            // Load is switched off together with the others. After clearUI it stays off until
            // loadContent runs setButtonAccess with a licence level above 0.
            this.mButtonRestart.Enabled = isAccesable;
            this.mButtonLoad.Enabled = isAccesable;
            this.mButtonSave.Enabled = isAccesable;
            this.mButtonReset.Enabled = isAccesable;
        }

        public void uiEventHappened(AuEvents.UiEvents auEvent, object sender)
        {
            foreach (IAuEventsReceiver eventReceiver in mAuEventsReceiver)
            {
                eventReceiver.uiEventHappened(auEvent, sender);
            }
        }

        #endregion

        #region public methods

        internal void changeStatus(string status)
        {
            // Overwrites the last status.Length characters of the history with status, so it only
            // works when status replaces text of the same length, e.g. "Loading 10%" with "20%"
            // gives "Loading 20%". A status longer than the whole history makes Substring throw
            // ArgumentOutOfRangeException.
            this.mStatusHistory.Text = this.mStatusHistory.Text.Substring(0, this.mStatusHistory.Text.Length - status.Length) + status;

            // Moving the caret to the end lets ScrollToCaret bring the newest text into view.
            this.mStatusHistory.SelectionStart = this.mStatusHistory.Text.Length;
            this.mStatusHistory.ScrollToCaret();
            // Refresh repaints at once, so the text shows even while the UI thread is busy and not
            // pumping messages.
            this.mStatusHistory.Refresh();
        }


        /// <summary>
        /// Returns false and leaves the module list untouched when the user cancels. Otherwise it
        /// disposes the module representations and hides or disables all unit actions, Load
        /// included, until setButtonAccess(true) runs again.
        /// </summary>
        internal bool clearUI()
        {
            //if unfilled event groups detected continue at user decision
            if (!canSwitchView()) return false;

            //remove old content
            foreach (Control control in this.mModuleWrapper.Controls)
            {
                control.Dispose();
            }
            this.mModuleWrapper.clear();        

            // Hides the event group buttons too, so the module list and its group views stay
            // unreachable until the next loadContent.
            this.setButtonAccess(false);

            return true;
        }

        /// <summary>
        /// Only asks the question. The reset itself is left to whichever receiver handles
        /// USER_PRESSED_RESET_EVENTGROUPS.
        /// </summary>
        internal void eventGroupsInterpretingError()
        {
            string text = Resources.Languages.strings._DO_YOU_WANT_TO_RESET_THE_EVENT_GROUPS;
            string caption = Resources.Languages.strings._EVENT_GROUPS_INTERPRETING_ERROR;
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            // Displays the MessageBox, get the response
            DialogResult result = MessageBox.Show(text, caption, buttons);

            // Only Yes raises the reset event. No does nothing.
            if (result == DialogResult.Yes)
            {
                this.eventHappend(AuEvents.UiEvents.USER_PRESSED_RESET_EVENTGROUPS, this);
            }
        }

        /// <summary>
        /// Receivers get a boxed bool as sender and must cast it back to read the daylight saving
        /// choice.
        /// </summary>
        internal void hardwareClockDesynchronized(bool daylightSavingsTimeEnabled)
        {
            string text = Resources.Languages.strings._SHALL_SYNCHRONIZE;
            string caption = Resources.Languages.strings._CLOCK_DESYNCHRONIZED;
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            // Displays the MessageBox, get the response
            DialogResult result = MessageBox.Show(text, caption, buttons);

            if (result == DialogResult.Yes)
            {
                // The daylight saving flag travels in the sender argument.
                this.eventHappend(AuEvents.UiEvents.USER_PRESSED_SYNCHRONIZE_CLOCK, daylightSavingsTimeEnabled);
            }
        }

        /// <summary>
        /// Menus are disabled before the form and re-enabled first on the way out. Save as, Create
        /// report and both password items start disabled in InitializeComponent and are first
        /// enabled by a call here with false.
        /// </summary>
        internal void inLoadingState(bool value, string message)
        {
            // True disables the menu items in mCUOnlyMenuElements, false enables them again.
            disableCUOnlyItems(value);

            if (value)
            {
                // A disabled form ignores clicks and keys, so no second action can start while the
                // splash screen is up.
                this.Enabled = false;

                this.mSplashScreen.Show();
                // value is always true in this branch, so the splash screen is made a top-level
                // window before it is shown further.
                this.mSplashScreen.TopLevel = value;
                // TopMost false keeps the splash screen from staying above other applications'
                // windows.
                this.mSplashScreen.TopMost = false;
                // Pumps messages so the splash screen and the status line are painted before
                // control returns to the caller.
                Application.DoEvents();

                // An empty message adds no status line. Any other text gets its own timestamped
                // line.
                if (message != "") { addToStatus(message); }

                Application.DoEvents();

                // One chained assignment sets the same wait cursor on both the splash screen and
                // the form.
                this.mSplashScreen.Cursor = this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Enabled = true;
                // Hidden, not disposed, so the next loading phase can show it again.
                this.mSplashScreen.Hide();

                if (message != "") { addToStatus(message); }

                this.mSplashScreen.Cursor = this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Always starts a new timestamped line. changeStatus, by contrast, rewrites the end of the
        /// last one.
        /// </summary>
        internal void newStatus(string message)
        {
            this.addToStatus(message);
        }


        /// <summary>
        /// Only Yes raises USER_ALLOW_QUIT_APP. onFormClosing raises the same event with no
        /// question asked.
        /// </summary>
        internal void quitApp()
        {
            string text = Resources.Languages.strings._DO_YOU_WANT_TO_QUIT;
            string caption = Resources.Languages.strings._QUIT;
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            // Displays the MessageBox, get the response
            DialogResult result = MessageBox.Show(text, caption, buttons);

            if (result == DialogResult.Yes)
            {
                this.eventHappend(AuEvents.UiEvents.USER_ALLOW_QUIT_APP, this);
            }
        }

        /// <summary>
        /// Separate from onButtonResetClick, which raises USER_PRESSED_RESET_KONFIG_FROM_UNIT. This
        /// prompt raises USER_ALLOW_RESET_KONFIG_FROM_UNIT, and only on Yes.
        /// </summary>
        internal void resetJalbeTia()
        {
            string text = Resources.Languages.strings._RESET;
            string caption = Resources.Languages.strings._RESET_CONTROL_UNIT;
            MessageBoxButtons buttons = MessageBoxButtons.YesNo;

            // Displays the MessageBox, get the response
            DialogResult result = MessageBox.Show(text, caption, buttons);

            if (result == DialogResult.Yes)
            {
                this.eventHappend(AuEvents.UiEvents.USER_ALLOW_RESET_KONFIG_FROM_UNIT, this);
            }
        }


        /// <summary>
        /// Unlike the event group buttons, this does not deselect modules first.
        /// </summary>
        internal void showContent(StandardModuleView view)
        {
            //remove old content but return if canceled
            if (!this.canSwitchView()) return;

            // The module view replaces the content only if the plausibility check lets the switch
            // go ahead.
            this.mContentWrapper.Controls.Add(view);
        }

        /// <summary>
        /// The caption is always the error string, whatever the message says. The call blocks until
        /// OK is pressed.
        /// </summary>
        internal void showMessage(string message)
        {
            string caption = Resources.Languages.strings._ERROR;
            MessageBoxButtons buttons = MessageBoxButtons.OK;

            // Displays the MessageBox.
            MessageBox.Show(message, caption, buttons);
        }

        /// <summary>
        /// WinForms raises Shown only the first time a form is displayed, so UI_STARTED goes out
        /// once per window.
        /// </summary>
        protected override void OnShown(EventArgs obj)
        {
            // Raised before base.OnShown, so receivers run before any Shown event subscribers.
            this.uiEventHappened(AuEvents.UiEvents.UI_STARTED, this);

            base.OnShown(obj);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Only the timestamp step is wrapped in the empty catch. An exception from appending p
        /// itself still reaches the caller. For example, "Connected" at 14:03:07 adds "\r\n14:03:07
        /// Connected", with two spaces. Because of the leading line break, the very first entry
        /// sits under an empty first line.
        /// </summary>
        private void addToStatus(string p, bool newLine = true)
        {
            // A new entry starts on its own line with an HH:mm:ss timestamp. With newLine false, p
            // continues the current line.
            if (newLine) { 
                try
                {
                    this.mStatusHistory.AppendText("\r\n" + DateTime.Now.ToString("HH:mm:ss") + "  ");
                }
                catch { }
            }

            this.mStatusHistory.AppendText(p);
        }

          /// <summary>
          /// Runs the plausibility check first. Current content is disposed and cleared only if it
          /// passes or the user accepts. On false the current view stays as it is.
          /// </summary>
          private bool canSwitchView()
        {
            bool resume = true;

            resume = this.checkIfAllGroupsArePlausible();

            if (resume)
            {
                //remove old content
                foreach (Control control in this.mContentWrapper.Controls) { control.Dispose(); }
                // Leaves the panel empty, so the control added next by showContent or
                // showEventGroupsFromType is its only content.
                this.mContentWrapper.Controls.Clear();
            }

            return resume;
        }


        /// <summary>
        /// Touches both top-level menus and every item listed in mCUOnlyMenuElements, including
        /// Emulator and Quit. Items not in the list, such as the single language entries, keep
        /// their state, though their parent menu gets disabled.
        /// </summary>
        private void disableCUOnlyItems(bool v)
        {
            foreach (ToolStripMenuItem item in this.mCUOnlyMenuElements) { item.Enabled = !v; }
        }

        /// <summary>
        /// Called as the argument of showEventGroupsFromType, so the containers are built before
        /// canSwitchView runs, even when the user then cancels.
        /// </summary>
        private List<EventGroupContainerBase> getEventGroupContainers(EventGroupController.Type type)
        {
            return EventGroupManager.getInstance().createEventGroupContainers(type);
        }

      
        #endregion

        #region events

        /// <summary>
        /// No confirmation is asked here. It only reports the press.
        /// </summary>
        private void onButtonResetClick(object sender, EventArgs e)
        {
            
            
              this.eventHappend(AuEvents.UiEvents.USER_PRESSED_RESET_KONFIG_FROM_UNIT, sender);
        }

        private void onButtonRestartClick(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_RESTART, sender);    
        }

        private void onButtonRwaClick(object sender, EventArgs e)
        {

          // Module selection is cleared before the event group view replaces the content.
          this.mModuleWrapper.deselectModules();
            // The RWA button maps to the SHEV group type.
            this.showEventGroupsFromType(this.getEventGroupContainers( EventGroupController.Type.SHEV));
        }

        private void onButtonSavedClicked(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_SAVE, sender);  
        }

        private void onButtonTimeClick(object sender, EventArgs e)
        {
            this.mModuleWrapper.deselectModules();
            this.showEventGroupsFromType(this.getEventGroupContainers(EventGroupController.Type.TIME));
        }

        private void onButtonVentClick(object sender, EventArgs e)
        {

                this.mModuleWrapper.deselectModules();   
            this.showEventGroupsFromType(this.getEventGroupContainers(EventGroupController.Type.VENT));
        }

        private void onButtonWeatherClick(object sender, EventArgs e)
        {
          

                this.mModuleWrapper.deselectModules();
            this.showEventGroupsFromType(this.getEventGroupContainers(EventGroupController.Type.WEATHER));
        }

        private void onCreateReportToolStripMenuItemClick(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_CREATE_REPORT, sender);
        }

          private void onDeletePasswordMenuItemClick(object sender, EventArgs e)
        {
            // Only the first selected unit is used, and its canId is sent. With none selected the
            // user is told to select one.
            foreach (Control control in this.mModuleWrapper.Controls)
            {
                AuModuleRepresentationBase rapresentation = control as AuModuleRepresentationBase;

                if (rapresentation != null && rapresentation.isSelected)
                {
                    // The unit's canId travels as sender, not the representation control.
                    this.eventHappend(AuEvents.UiEvents.USER_PRESSED_DELETE_PASSWORD, rapresentation.canId);
                    return;
                }
            }

            MessageBox.Show(JALBETIA.Resources.Languages.strings._SELECT_UNIT_FIRST, JALBETIA.Resources.Languages.strings._INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
            // No confirmation is asked here and closing is not cancelled. quitApp is the path that
            // asks first.
            this.eventHappend(AuEvents.UiEvents.USER_ALLOW_QUIT_APP, this);
        }

        private void onInfoButtonClick(object sender, EventArgs e)
        {
            this.showAboutBox();
        }
 
        private void onLanguageChangedClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;

            if (tool != null) {
                // The item's Name is the language key taken from Languages.LANGUAGES when the menu
                // was built.
                this.uiEventHappened(AuEvents.UiEvents.USER_PRESSED_CHANGE_LANGUAGE, tool.Name);
            }        
        }

        private void onLoadButtonClicked(object sender, EventArgs e)
        {
            // If the user cancels the clear, loading from the unit is not requested.
            if (!this.clearUI()) return;     

            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_LOAD_KONFIG_FROM_UNIT, sender);  
        }

        /// <summary>
        /// The event is raised only when both the dialog's licence and a fresh CheckLic beat the
        /// old level. For example, old level 0 and new level 2 raises it, while the same level
        /// again does not.
        /// </summary>
        private void onLoginButtonClicked(object sender, EventArgs e)
        {
            Registration frm = new Registration();
            // The licence level is read before the dialog so the result can be compared with it.
            LicContain oldLic = null;
            oldLic = Registration.CheckLic();


            frm.ShowDialog();

            //falls neuerLevel höher als alter ist
            if (frm.GetLic() != null 
                && frm.GetLic().getLicLevel() > oldLic.getLicLevel()
               && Registration.CheckLic().getLicLevel() > oldLic.getLicLevel())
            {
                eventHappend(AuEvents.UiEvents.USER_ACTIVATED_ALL_LICENSE, sender);
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            frm.Dispose();
        }

        private void onMenuItemEmulatorClicked(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_START_EMULATOR, sender);
        }

        private void onMenuItemQuitClicked(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_QUIT, sender);
        }

        private void onMenuItemSaveConfigurationAsClick(object sender, EventArgs e)
        {
            this.eventHappend(AuEvents.UiEvents.USER_PRESSED_SAVE_KONFIG_TO_FILE, sender);  
        }

         private void onSetPasswordMenuItemClick(object sender, EventArgs e)
        {
            // Only the first selected unit is used, and its canId is sent. With none selected the
            // user is told to select one.
            foreach (Control control in this.mModuleWrapper.Controls)
            {
                AuModuleRepresentationBase rapresentation = control as AuModuleRepresentationBase;

                if (rapresentation != null && rapresentation.isSelected)
                {
                    this.eventHappend(AuEvents.UiEvents.USER_PRESSED_SET_PASSWORD, rapresentation.canId);
                    return;
                }
            }

            MessageBox.Show(JALBETIA.Resources.Languages.strings._SELECT_UNIT_FIRST, JALBETIA.Resources.Languages.strings._INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Open the check for updates dialog
        /// </summary>
        private void onUpdateButtonClicked(object sender, EventArgs e)
        {
          // The parts are joined with plain concatenation, so the UpdateServer setting must
          // already end with the path separator.
          string path = JALBETIA.Properties.Settings.Default.UpdateServer + "Version";

            // Unstable builds query the unstable update channel instead of the regular version
            // file.
            if (mIsUnstable)
            {
                path = JALBETIA.Properties.Settings.Default.UpdateServer + "unstable/Unstable";
            }

            // A new modeless window opens on each click, and nothing here disposes it.
            CheckDownloadableUpdates form1 = new CheckDownloadableUpdates(path, this);
            form1.Show();
        }

        /// <summary>
        /// A new modeless about box opens on each click. onInfoButtonClick ignores the returned
        /// instance.
        /// </summary>
        private AboutBox showAboutBox()
        {
            AboutBox about = new AboutBox();
            about.Show();

            return about;
        }


        /// <summary>
        /// A new tab control is built on every call. With an empty list, an empty tab control is
        /// still placed in the content panel.
        /// </summary>
        private void showEventGroupsFromType(List<EventGroupContainerBase> groupContainers)
        {
            // Nothing is added if the user cancels the switch.
            if (!this.canSwitchView()) return;

            ocTabControl tabControl = new ocTabControl();

            foreach (EventGroupContainerBase groupContainer in groupContainers)
            {
                ((TabControl)tabControl).TabPages.Add(groupContainer);
            }

            this.mContentWrapper.Controls.Add(tabControl);
        }

        /// <summary>
        /// components is disposed only on an explicit dispose. base.Dispose then releases the form
        /// and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// mCUOnlyMenuElements is created first because the menu sections below add to it. The four
        /// bottom action buttons start disabled and the four event group buttons start hidden,
        /// waiting for setButtonAccess. Each language entry gets its key as Name, which
        /// onLanguageChangedClicked relies on. Layout stays suspended until all controls are set
        /// up.
        /// </summary>
        private void InitializeComponent()
        {
            this.mCUOnlyMenuElements = new List<ToolStripMenuItem>();

            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            mStatusHistory = new TextBox();
            mButtonRestart = new Button();
            mButtonReset = new Button();
            mButtonSave = new Button();
            mButtonLoad = new Button();
            mNavigationWrapper = new AuPanel();
            mButtonRWA = new Button();
            mButtonVent = new Button();
            mButtonWeather = new Button();
            mButtonTime = new Button();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            mContentWrapper = new AuPanel();
            mMenuItemFile = new ToolStripMenuItem();
            mMenuItemSaveConfigurationAs = new ToolStripMenuItem();
            mMenuItemCreateReport = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripSeparator3 = new ToolStripSeparator();
            mMenuItemSetPassword = new ToolStripMenuItem();
            mMenuItemDeletePassword = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
                       mMenuItemEmulator = new ToolStripMenuItem();
            mMenuItemQuit = new ToolStripMenuItem();
            mMenuItemLanguage = new ToolStripMenuItem();
            menuStrip1 = new MenuStrip();
            mCompanyLogo = new PictureBox();
            mModuleWrapper = new AuModuleWrapper(this);
            mUpdateButton = new Button();
            mAuthButton = new Button();
            mInfoButton = new Button();
            statusStrip1.SuspendLayout();
            mNavigationWrapper.SuspendLayout();
            menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mCompanyLogo)).BeginInit();
            SuspendLayout();
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
            statusStrip1.Location = new Point(0, 707);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(1, 0, 10, 0);
            statusStrip1.Size = new Size(1184, 22);
            statusStrip1.TabIndex = 3;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(0, 17);
            // 
            // mStatusHistory
            // 
            mStatusHistory.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            mStatusHistory.BackColor = Color.White;
            mStatusHistory.BorderStyle = BorderStyle.FixedSingle;
            mStatusHistory.Location = new Point(691, 655);
            mStatusHistory.Multiline = true;
            mStatusHistory.Name = "mStatusHistory";
            mStatusHistory.ReadOnly = true;
            mStatusHistory.ScrollBars = ScrollBars.Vertical;
            mStatusHistory.Size = new Size(481, 48);
            mStatusHistory.TabIndex = 10;
            // 
            // mButtonRestart
            // 
            mButtonRestart.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonRestart.BackColor = AuColors.primaryColor;
            mButtonRestart.Enabled = false;
            mButtonRestart.FlatAppearance.BorderSize = 0;
            mButtonRestart.FlatStyle = FlatStyle.Flat;
            mButtonRestart.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonRestart.ForeColor = SystemColors.ControlLightLight;
            mButtonRestart.Location = new Point(229, 655);
            mButtonRestart.Name = "_RESTART";
            mButtonRestart.Size = new Size(137, 48);
            mButtonRestart.TabIndex = 11;
            mButtonRestart.Text = JALBETIA.Resources.Languages.strings._RESTART;
            mButtonRestart.UseVisualStyleBackColor = false;
            mButtonRestart.Click += onButtonRestartClick;
            // 
            // mButtonReset
            // 
            mButtonReset.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonReset.BackColor = AuColors.primaryColor;
            mButtonReset.Enabled = false;
            mButtonReset.FlatAppearance.BorderSize = 0;
            mButtonReset.FlatStyle = FlatStyle.Flat;
            mButtonReset.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonReset.ForeColor = SystemColors.ControlLightLight;
            mButtonReset.Location = new Point(392, 655);
            mButtonReset.Name = "_RESET";
            mButtonReset.Size = new Size(137, 48);
            mButtonReset.TabIndex = 12;
            mButtonReset.Text = JALBETIA.Resources.Languages.strings._RESET;
            mButtonReset.UseVisualStyleBackColor = false;
            mButtonReset.Click += onButtonResetClick;
            // 
            // mButtonSave
            // 
            mButtonSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonSave.BackColor = AuColors.primaryColor;
            mButtonSave.Enabled = false;
            mButtonSave.FlatAppearance.BorderSize = 0;
            mButtonSave.FlatStyle = FlatStyle.Flat;
            mButtonSave.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonSave.ForeColor = SystemColors.ControlLightLight;
            mButtonSave.Location = new Point(13, 655);
            mButtonSave.Name = "_SAVE";
            mButtonSave.Size = new Size(190, 48);
            mButtonSave.TabIndex = 13;
            mButtonSave.Text =JALBETIA.Resources.Languages.strings._SAVE;
            mButtonSave.UseVisualStyleBackColor = false;
            mButtonSave.Click += onButtonSavedClicked;
            // 
            // mButtonLoad
            // 
            mButtonLoad.BackColor = AuColors.primaryColor;
            mButtonLoad.Enabled = false;
            mButtonLoad.FlatAppearance.BorderSize = 0;
            mButtonLoad.FlatStyle = FlatStyle.Flat;
            mButtonLoad.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonLoad.ForeColor = SystemColors.ControlLightLight;
            mButtonLoad.Location = new Point(12, 50);
            mButtonLoad.Name = "_LOAD";
            mButtonLoad.Size = new Size(190, 40);
            mButtonLoad.TabIndex = 14;
            mButtonLoad.Text = JALBETIA.Resources.Languages.strings._LOAD;
            mButtonLoad.UseVisualStyleBackColor = false;
            mButtonLoad.Click += onLoadButtonClicked;
            // 
            // mNavigationWrapper
            // 
            mNavigationWrapper.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            mNavigationWrapper.BackColor = Color.White;
            mNavigationWrapper.Controls.Add(mModuleWrapper);
            mNavigationWrapper.Controls.Add(mButtonRWA);
            mNavigationWrapper.Controls.Add(mButtonVent);
            mNavigationWrapper.Controls.Add(mButtonWeather);
            mNavigationWrapper.Controls.Add(mButtonTime);
            mNavigationWrapper.Location = new Point(13, 96);
            mNavigationWrapper.Name = "panel1";
            mNavigationWrapper.Size = new Size(210, 553);
            mNavigationWrapper.TabIndex = 15;
            // 
            // mModuleWrapper
            // 
            mModuleWrapper.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            mModuleWrapper.AutoScroll = true;
            mModuleWrapper.BackColor = Color.White;
            mModuleWrapper.Location = new Point(0, 0);
            mModuleWrapper.Name = "mModuleWrapper";
            mModuleWrapper.Size = new Size(210, 413);
            mModuleWrapper.TabIndex = 20;
            // 
            // mButtonRWA
            // 
            mButtonRWA.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonRWA.BackColor = AuColors.rwaColor;
            mButtonRWA.FlatAppearance.BorderSize = 0;
            mButtonRWA.FlatStyle = FlatStyle.Flat;
            mButtonRWA.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonRWA.ForeColor = SystemColors.ControlLightLight;
            mButtonRWA.Location = new Point(0, 452);
            mButtonRWA.Name = "_SHEV";
            mButtonRWA.Size = new Size(190, 30);
            mButtonRWA.TabIndex = 19;
            mButtonRWA.Text = JALBETIA.Resources.Languages.strings._SHEV;
            mButtonRWA.Visible = false;
            mButtonRWA.UseVisualStyleBackColor = false;
            mButtonRWA.Click += onButtonRwaClick;
            // 
            // mButtonVent
            // 
            mButtonVent.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonVent.BackColor = AuColors.ventColor;
            mButtonVent.FlatAppearance.BorderSize = 0;
            mButtonVent.FlatStyle = FlatStyle.Flat;
            mButtonVent.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonVent.ForeColor = SystemColors.ControlLightLight;
            mButtonVent.Location = new Point(0, 485);
            mButtonVent.Name = "_VENT";
            mButtonVent.Size = new Size(190, 30);
            mButtonVent.TabIndex = 18;
            mButtonVent.Text =JALBETIA.Resources.Languages.strings._VENT;
            mButtonVent.UseVisualStyleBackColor = false;
            mButtonVent.Visible = false;
            mButtonVent.Click += onButtonVentClick;
            // 
            // mButtonWeather
            // 
            mButtonWeather.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonWeather.BackColor = AuColors.weatherColor;
            mButtonWeather.FlatAppearance.BorderSize = 0;
            mButtonWeather.FlatStyle = FlatStyle.Flat;
            mButtonWeather.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonWeather.ForeColor = SystemColors.ControlLightLight;
            mButtonWeather.Location = new Point(0, 485);
            mButtonWeather.Name = "_WEATHER";
            mButtonWeather.Size = new Size(190, 30);
            mButtonWeather.TabIndex = 17;
            mButtonWeather.Text = JALBETIA.Resources.Languages.strings._WEATHER;
            mButtonWeather.UseVisualStyleBackColor = false;
            mButtonWeather.Visible = false;
            mButtonWeather.Click += onButtonWeatherClick;
            mButtonWeather.VisibleChanged += onVisibleChanged;
            // 
            // mButtonTime
            // 
            mButtonTime.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            mButtonTime.BackColor = AuColors.timeColor;
            mButtonTime.FlatAppearance.BorderSize = 0;
            mButtonTime.FlatStyle = FlatStyle.Flat;
            mButtonTime.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            mButtonTime.ForeColor = SystemColors.ControlLightLight;
            mButtonTime.Location = new Point(0, 518);
            mButtonTime.Name = "_TIME";
            mButtonTime.Size = new Size(190, 30);
            mButtonTime.TabIndex = 16;
            mButtonTime.Text = JALBETIA.Resources.Languages.strings._TIME;
            mButtonTime.UseVisualStyleBackColor = false;
            mButtonTime.Visible = false;
            mButtonTime.Click += onButtonTimeClick;
            // 
            // tabPage1
            // 
            tabPage1.Location = new Point(4, 25);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(192, 71);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            tabPage2.Location = new Point(4, 25);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(192, 71);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "tabPage2";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // mContentWrapper
            // 
            mContentWrapper.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            mContentWrapper.BackColor = Color.White;
            mContentWrapper.Location = new Point(229, 50);
            mContentWrapper.Name = "mContentWrapper";
            mContentWrapper.Size = new Size(943, 599);
            mContentWrapper.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            mMenuItemFile.DropDownItems.AddRange(new ToolStripItem[] { mMenuItemSaveConfigurationAs, mMenuItemCreateReport, toolStripSeparator2, mMenuItemSetPassword, mMenuItemDeletePassword, toolStripSeparator1, mMenuItemEmulator, toolStripSeparator3, mMenuItemQuit });
            mMenuItemFile.Name = "_FILE";
            mMenuItemFile.Size = new Size(46, 50);
            mMenuItemFile.Text = JALBETIA.Resources.Languages.strings._FILE;
            this.mCUOnlyMenuElements.Add(this.mMenuItemFile);
            // 
            // saveConfigurationAsToolStripMenuItem
            // 
            mMenuItemSaveConfigurationAs.Name = "_SAVE_CONFIG_AS";
            mMenuItemSaveConfigurationAs.Size = new Size(298, 22);
            mMenuItemSaveConfigurationAs.Text =JALBETIA.Resources.Languages.strings._SAVE_CONFIG_AS;
            this.mCUOnlyMenuElements.Add(this.mMenuItemSaveConfigurationAs);
            mMenuItemSaveConfigurationAs.Enabled = false;
            mMenuItemSaveConfigurationAs.Click += onMenuItemSaveConfigurationAsClick;
            // 
            // createReportToolStripMenuItem
            // 
            mMenuItemCreateReport.Name = "_CREATE_REPORT";
            mMenuItemCreateReport.Size = new Size(298, 22);
            mMenuItemCreateReport.Text =JALBETIA.Resources.Languages.strings._CREATE_REPORT;
            this.mCUOnlyMenuElements.Add(this.mMenuItemCreateReport);
            mMenuItemCreateReport.Enabled = false;
            mMenuItemCreateReport.Click += onCreateReportToolStripMenuItemClick;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(295, 6);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(295, 6);
            // 
            // mMenuItemSetPassword
            // 
            mMenuItemSetPassword.Name = "_SET_PASSWORD";
            mMenuItemSetPassword.Size = new Size(298, 22);
            mMenuItemSetPassword.Text = JALBETIA.Resources.Languages.strings._SET_PASSWORD;
            mMenuItemSetPassword.Enabled = false;
            this.mCUOnlyMenuElements.Add(this.mMenuItemSetPassword);
            mMenuItemSetPassword.Click += onSetPasswordMenuItemClick;
            // 
            // mMenuItemDeletePassword
            // 
            mMenuItemDeletePassword.Name = "_RESET_PASSWORD";
            mMenuItemDeletePassword.Size = new Size(298, 22);
            mMenuItemDeletePassword.Text = JALBETIA.Resources.Languages.strings._RESET_PASSWORD;
            mMenuItemDeletePassword.Enabled = false;
            this.mCUOnlyMenuElements.Add(this.mMenuItemDeletePassword);
            mMenuItemDeletePassword.Click += onDeletePasswordMenuItemClick;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(295, 6);
            // 
            // mMenuItemEmulator
            // 
            mMenuItemEmulator.Name = "_EMULATOR";
            mMenuItemEmulator.Size = new Size(298, 22);
            mMenuItemEmulator.Text = "Emulator";
            mMenuItemEmulator.Click += onMenuItemEmulatorClicked;
            this.mCUOnlyMenuElements.Add(this.mMenuItemEmulator);
            // 
            // mMenuItemQuit
            // 
            mMenuItemQuit.Name = "_QUIT";
            mMenuItemQuit.Size = new Size(298, 22);
            mMenuItemQuit.Text = JALBETIA.Resources.Languages.strings._QUIT;
            mMenuItemQuit.Click += onMenuItemQuitClicked;
            this.mCUOnlyMenuElements.Add(this.mMenuItemQuit);
            // 
            // languageToolStripMenuItem
            // 
            mMenuItemLanguage.Name = "_LANGUAGE";
            mMenuItemLanguage.Size = new Size(61, 50);
            mMenuItemLanguage.Text = JALBETIA.Resources.Languages.strings._LANGUAGE;

            foreach (KeyValuePair<string, string> lan in ManagerLayer.Languages.LANGUAGES)
            {
                ToolStripMenuItem toolMenu = new ToolStripMenuItem(lan.Value);
                toolMenu.Name = lan.Key;
                toolMenu.Click += this.onLanguageChangedClicked;
                mMenuItemLanguage.DropDownItems.Add(toolMenu);
            }

            this.mCUOnlyMenuElements.Add(this.mMenuItemLanguage);
             
            // 
            // menuStrip1
            // 
            menuStrip1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            menuStrip1.AutoSize = false;
            menuStrip1.BackColor = Color.White;
            menuStrip1.Dock = DockStyle.None;
            menuStrip1.ImageScalingSize = new Size(40, 40);
            menuStrip1.Items.AddRange(new ToolStripItem[] { mMenuItemFile, mMenuItemLanguage });
            menuStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Margin = new Padding(10, 10, 10, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Padding = new Padding(0);
            menuStrip1.Size = new Size(1058, 50);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // mCompanyLogo
            // 
            mCompanyLogo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            mCompanyLogo.BackColor = Color.Transparent;
            mCompanyLogo.Image = Properties.Resources.ico_company_logo;
            mCompanyLogo.Location = new Point(1059, 10);
            mCompanyLogo.Margin = new Padding(0);
            mCompanyLogo.Name = "mCompanyLogo";
            mCompanyLogo.Size = new Size(114, 40);
            mCompanyLogo.SizeMode = PictureBoxSizeMode.Zoom;
            mCompanyLogo.TabIndex = 16;
            mCompanyLogo.TabStop = false;
            // 
            // mAuthButton
            // 
            mAuthButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            mAuthButton.BackColor = Color.Transparent;
            mAuthButton.BackgroundImage = Properties.Resources.ico_user_settings;
            mAuthButton.BackgroundImageLayout = ImageLayout.Stretch;
            mAuthButton.DialogResult = DialogResult.OK;
            mAuthButton.FlatAppearance.BorderColor = Color.White;
            mAuthButton.FlatAppearance.BorderSize = 0;
            mAuthButton.FlatStyle = FlatStyle.Flat;
            mAuthButton.Location = new Point(1016, 10);
            mAuthButton.Name = "mLoginButton";
            mAuthButton.Size = new Size(40, 40);
            mAuthButton.TabIndex = 17;
            mAuthButton.TabStop = false;
            mAuthButton.UseVisualStyleBackColor = false;
            mAuthButton.Click += onLoginButtonClicked;
            // 
            // mInfoButton
            // 
            mInfoButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            mInfoButton.BackColor = Color.Transparent;
            mInfoButton.BackgroundImage = Properties.Resources.ico_info;
            mInfoButton.BackgroundImageLayout = ImageLayout.Stretch;
            mInfoButton.DialogResult = DialogResult.OK;
            mInfoButton.FlatAppearance.BorderColor = Color.White;
            mInfoButton.FlatAppearance.BorderSize = 0;
            mInfoButton.FlatStyle = FlatStyle.Flat;
            mInfoButton.Location = new Point(970, 10);
            mInfoButton.Name = "mInfoButton";
            mInfoButton.Size = new Size(40, 40);
            mInfoButton.TabIndex = 18;
            mInfoButton.TabStop = false;
            mInfoButton.UseVisualStyleBackColor = false;
            mInfoButton.Click += onInfoButtonClick;
            // 
            // mUpdateButton
            // 
            mUpdateButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            mUpdateButton.BackColor = Color.Transparent;
            mUpdateButton.BackgroundImage = Properties.Resources.ico_update;
            mUpdateButton.BackgroundImageLayout = ImageLayout.Stretch;
            mUpdateButton.DialogResult = DialogResult.OK;
            mUpdateButton.FlatAppearance.BorderColor = Color.White;
            mUpdateButton.FlatAppearance.BorderSize = 0;
            mUpdateButton.FlatStyle = FlatStyle.Flat;
            mUpdateButton.Location = new Point(924, 10);
            mUpdateButton.Name = "mUpdateButton";
            mUpdateButton.Size = new Size(40, 40);
            mUpdateButton.TabIndex = 17;
            mUpdateButton.TabStop = false;
            mUpdateButton.UseVisualStyleBackColor = false;
            mUpdateButton.Click += onUpdateButtonClicked;
            // 
            // ConfigurationView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(1184, 729);
            Controls.Add(mInfoButton);
            Controls.Add(mAuthButton);
            Controls.Add(mCompanyLogo);
            Controls.Add(mContentWrapper);
            Controls.Add(mNavigationWrapper);
            Controls.Add(mButtonLoad);
            Controls.Add(mButtonSave);
            Controls.Add(mButtonReset);
            Controls.Add(mButtonRestart);
            Controls.Add(mStatusHistory);
            Controls.Add(mUpdateButton);
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Margin = new Padding(2);
            Name = "ConfigurationView";
            Text = "JALBETIA Konfiguration";
            WindowState = FormWindowState.Maximized;
            FormClosing += onFormClosing;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            mNavigationWrapper.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(mCompanyLogo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Read-only multiline log. addToStatus appends to it, and changeStatus overwrites its end.
        /// </summary>
        private System.Windows.Forms.TextBox mStatusHistory;

        private System.Windows.Forms.Button mButtonRestart;
        private System.Windows.Forms.Button mButtonReset;
        private System.Windows.Forms.Button mButtonSave;
        /// <summary>
        /// Placed on the form itself, above the navigation panel, not inside mNavigationWrapper.
        /// </summary>
        private System.Windows.Forms.Button mButtonLoad;
        private JALBETIA.PresentationLayer.CustomUiElements.AuPanel mNavigationWrapper;
        private System.Windows.Forms.Button mButtonRWA;
        private System.Windows.Forms.Button mButtonVent;
        /// <summary>
        /// Its VisibleChanged handler, onVisibleChanged, moves the RWA and Vent buttons, so its
        /// visibility also controls their positions.
        /// </summary>
        private System.Windows.Forms.Button mButtonWeather;
        private System.Windows.Forms.Button mButtonTime;
        /// <summary>
        /// Sits at the top of mNavigationWrapper. Its children are scanned for a selected
        /// AuModuleRepresentationBase by both password handlers.
        /// </summary>
        private JALBETIA.PresentationLayer.CustomUiElements.AuModuleWrapper mModuleWrapper;
        /// <summary>
        /// Holds at most one content control at a time, because canSwitchView empties it before
        /// every add.
        /// </summary>
        public AuPanel mContentWrapper;
        private TabPage tabPage1;
        private TabPage tabPage2;
        public PictureBox mCompanyLogo;



        private ToolStripMenuItem mMenuItemFile;
        private ToolStripMenuItem mMenuItemSaveConfigurationAs;
        private ToolStripMenuItem mMenuItemCreateReport;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mMenuItemSetPassword;
        private ToolStripMenuItem mMenuItemDeletePassword;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mMenuItemQuit;
        private ToolStripMenuItem mMenuItemEmulator;
        private ToolStripMenuItem mMenuItemLanguage;
        private MenuStrip menuStrip1;
        private Button mAuthButton;
        private Button mInfoButton;
        private Button mUpdateButton;


        #endregion

        private void onVisibleChanged(object sender, EventArgs e)
        {
            // Weather shares Y 485 with Vent, so RWA and Vent move up 33 px (30 px button plus 3
            // px gap) when it appears and back down when it hides. For example, RWA goes 452 to
            // 419 and Vent 485 to 452, with Weather at 485 and Time at 518. This relies on
            // VisibleChanged firing once per real change.
            mButtonRWA.Location = new Point(0, mButtonRWA.Location.Y - (mButtonWeather.Visible ? 33 : -33));
            mButtonVent.Location = new Point(0, mButtonVent.Location.Y - (mButtonWeather.Visible ? 33 : -33));
        }
    }
}
