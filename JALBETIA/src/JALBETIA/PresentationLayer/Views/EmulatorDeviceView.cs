/*
 * Lets the user build one or more emulated control units as a list of module types and hands the
 * result to an EmulatorListener as an EmulatorDevice. The list holds ModuleType values and
 * separator strings, filled by the module buttons, by drag and drop inside the list, or from a
 * configuration file. getModules turns the list into per-unit module models keyed by byte, and two
 * start handlers wrap those in Configuration objects. A third start handler reuses
 * mLastLoadedConfigs, which only a successful file load sets and acitvateLoadCfgButton(false)
 * clears.
 */
using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.Resources.Languages;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views
{
    public class EmulatorDeviceView : Form
    {
        /// <summary>
        /// Receives the EmulatorDevice built by each of the three start handlers; it is set once in
        /// the constructor.
        /// </summary>
        EmulatorListener mEmulatorListener = null;
        /// <summary>
        /// Configuration from the last file load, keyed by unit number. startEmulationWithCfg_Click
        /// passes it to the emulator as it was loaded, not rebuilt from the list.
        /// </summary>
        Dictionary<byte, Configuration> mLastLoadedConfigs = null;

        // UI ELEMENTS
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Every item is either a ModuleType value or a string, and any string counts as a unit
        /// separator. The item order decides unit membership and module addresses in getModules.
        /// </summary>
        ListBox mModuleWrapper = null;
        Button startEmulatedUnitWithDefConfigButton = null;
        Button deleteSelectedModuleButton = null;
        Label label1;
        Label l_vendor;
        Label l_version;
        Label l_date;
        GroupBox groupBox1;
        Label label2;
        Button loadFromDataBaseCustomerOrderButton;
        TextBox textBox1;
        Button deleteAllModulesButton;
        CheckBox checkBox1;
        GroupBox groupBox2;
        Label label3;
        Button loadFromDataBaseIdButton;
        TextBox textBox2;
        GroupBox groupBox3;
        Button startEmulatedUnitButtonClick;
        Button loadFileButton;
        AuModuleButton powerModulButton;
        AuModuleButton controlModulButton;
        AuModuleButton sensorModulButton;
        AuModuleButton driveModuleButton;
        AuModuleButton driveModulExtendedButton;
        AuModuleButton intelligentDriveModule;
        AuModuleButton weatherModulButton;
        AuModuleButton relaisModuleButton;
        AuModuleButton knxModule;
        AuModuleButton cccModuleButton;
        AuModuleButton unitSeperationButton;
        Button startEmulationWithCfg;

        public EmulatorDeviceView(EmulatorListener emulatorListener)
        {
            Icon = Properties.Resources.App;

            InitializeComponent();

            mEmulatorListener = emulatorListener;

            // These handlers are attached after InitializeComponent because that is where
            // mModuleWrapper is created.
            mModuleWrapper.MouseDown += new MouseEventHandler(lbxMouseDown);
            mModuleWrapper.DragDrop += new DragEventHandler(lbxDragDrop);
            mModuleWrapper.DragEnter += new DragEventHandler(lbxDragEnter);
            // DrawItem is raised only because InitializeComponent sets DrawMode to OwnerDrawFixed.
            mModuleWrapper.DrawItem += new DrawItemEventHandler(this.DrawItemHandler);
        }

        /// <summary>
        /// Turning the button off also drops the loaded configuration, so a stale file cannot be
        /// started after the list has been edited.
        /// </summary>
        private void acitvateLoadCfgButton(bool activate)
        {
            startEmulationWithCfg.Enabled = activate;
            if (!activate)
            {
                mLastLoadedConfigs = null;
            }
        }

        /// <summary>
        /// MM is never added as a module. It becomes a separator string, which getModules reads as
        /// a unit boundary, and it is always appended at the end. Other types go before the
        /// selected item, or at the end when nothing is selected.
        /// </summary>
        private void addItem(StandardModuleModel.ModuleType type)
        {
            if (type == StandardModuleModel.ModuleType.MM)
            {
                // getModules only tests whether an item is a string, so this text has no meaning
                // beyond being one.
                mModuleWrapper.Items.Add("----------------------");
            }
            else
            {
                if (mModuleWrapper.SelectedItem != null)
                {
                    // Insert at SelectedIndex places the new module above the selected row and
                    // pushes the selected row down one.
                    mModuleWrapper.Items.Insert(mModuleWrapper.SelectedIndex, type);
                }
                else
                {
                    mModuleWrapper.Items.Add(type);
                }
            }
        }

        /// <summary>
        /// With OwnerDrawFixed the handler paints the whole row itself. Index is -1 when the list
        /// has no items, so only the background and frame are drawn.
        /// </summary>
        private void DrawItemHandler(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.Beige, e.Bounds);
            }

            e.Graphics.DrawRectangle(Pens.Blue, e.Bounds);
            if (e.Index >= 0)
            {
                // For a ModuleType this is the enum name, the same text lbxMouseDown drags and
                // lbxDragDrop parses back.
                e.Graphics.DrawString(((ListBox)mModuleWrapper).Items[e.Index].ToString(), Font, Brushes.Black, e.Bounds.X, e.Bounds.Y);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Splits the list into control units at separator strings and builds one module list per
        /// unit. Keys are 0 for a single unit and 1..n for several. Each unit starts with an MM
        /// model at address 0x42, a PM always gets 0x41, and other modules get 0, 1, 2… restarting
        /// in every unit. Example: [PM, CM, sep, DM] gives key 1 = {MM 0x42, PM 0x41, CM 0} and key
        /// 2 = {MM 0x42, DM 0}. An empty list, or one holding only separators, yields an empty
        /// dictionary.
        /// </summary>
        private Dictionary<byte, List<StandardModuleModel>> getModules()
        {
            var result = new Dictionary<byte, List<StandardModuleModel>>();

            int countMCs = 0;
            // A leading separator still counts as a unit. [sep, PM] gives countMCs 2, so key 1
            // holds only MM and key 2 holds MM and PM 0x41.
            if ((mModuleWrapper.Items.Count > 0) && itemsContainsModule())
            {
                countMCs = 1;
            }

            // Count other MCs
            for (int i = 0; i < mModuleWrapper.Items.Count; i++)
            {
                // A separator run counts as a new unit only if a module follows it, so trailing
                // separators add nothing. The i++ in the inner loop makes a run of adjacent
                // separators count once.
                if (mModuleWrapper.Items[i] is string && i < (mModuleWrapper.Items.Count - 1))
                {
                    for (int j = i + 1; j < mModuleWrapper.Items.Count; j++)
                    {
                        if (mModuleWrapper.Items[j] is string == false)
                        {
                            countMCs++;
                            break;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }

            // No module at all: both start handlers then create an EmulatorDevice with no units.
            if (countMCs == 0)
            {
                return result;
            }

            // Byte counter for module addresses. PM does not consume one, so [PM, CM, SM] gives CM
            // 0 and SM 1.
            byte moduleCounter = 0;
            // With one unit the keys start at 0, with several they start at 1.
            byte mcCounter = countMCs > 1 ? (byte)1 : (byte)0;
            result.Add(mcCounter, new List<StandardModuleModel>());
            // The first unit is opened before the loop. This way modules that come before any
            // separator have a list to go into.
            result[mcCounter].Add(StandardModuleModel.getNewModel(StandardModuleModel.ModuleType.MM, "", 0x42, mcCounter, null));

            // Add Modules
            for (int i = 0; i < mModuleWrapper.Items.Count; i++)
            {
                if (mModuleWrapper.Items[i] is string)
                {
                    for (int j = i + 1; j < mModuleWrapper.Items.Count; j++)
                    {
                        if (mModuleWrapper.Items[j] is string == false)
                        {
                            break;
                        }
                        i++;
                    }
                    // Module addresses restart for every unit.
                    moduleCounter = 0;
                    mcCounter++;
                    // Stops when a separator would open a unit beyond the counted ones, such as
                    // trailing separators. This keeps an entry holding only MM out of the result.
                    if (mcCounter > countMCs - (countMCs == 1 ? 1 : 0))
                    {
                        return result;
                    }
                    result.Add(mcCounter, new List<StandardModuleModel>());
                    result[mcCounter].Add(StandardModuleModel.getNewModel(StandardModuleModel.ModuleType.MM, "", 0x42, mcCounter, null));
                }
                else
                {
                    // Non-string items can only be ModuleType values here, because addItem and
                    // lbxDragDrop store nothing else. Any other type would make this cast throw.
                    var item = (StandardModuleModel.ModuleType)mModuleWrapper.Items[i];
                    var type = (StandardModuleModel.ModuleType)mModuleWrapper.Items[i];
                    if (type == StandardModuleModel.ModuleType.PM)
                    {
                        result[mcCounter].Add(StandardModuleModel.getNewModel(item, "", 0x41, mcCounter, null));
                    }
                    else
                    {
                        // Post-increment hands out the current value, so the first non-PM module
                        // of a unit gets address 0.
                        result[mcCounter].Add(StandardModuleModel.getNewModel(item, "", moduleCounter++, mcCounter, null));
                    }
                }
            }

            return result;
        }

        private bool itemsContainsModule()
        {
            // Stops at the first non-string item. An empty list returns false.
            foreach (var item in mModuleWrapper.Items)
            {
                if (!(item is string))
                {
                    return true;
                }
            }
            return false;
        }

        private void lbxDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                // DoDragDrop in lbxMouseDown supplies a plain string, which satisfies this format
                // check.
                string item = (string)e.Data.GetData(DataFormats.StringFormat);
                object entry = item;
                StandardModuleModel.ModuleType moduleType;
                // An enum name becomes a ModuleType again. Text that does not parse, including a
                // dragged separator, stays a string and therefore acts as a separator.
                if (Enum.TryParse(item, out moduleType))
                {
                    entry = moduleType;
                }
                // DragEventArgs gives screen coordinates, so they are converted to client
                // coordinates first. IndexFromPoint returns -1 below the last row, and then the
                // item is appended.
                int index = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(new Point(e.X, e.Y)));
                if (index > -1)
                {
                    ((ListBox)sender).Items.Insert(index, entry);
                }
                else
                {
                    ((ListBox)sender).Items.Add(entry);
                }
            }
        }

        private void lbxDragEnter(object sender, DragEventArgs e)
        {
            // Move is the effect that lbxMouseDown tests for before it removes the source row.
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        private void lbxMouseDown(object sender, MouseEventArgs e)
        {
            // Nothing to drag from an empty list.
            if (((ListBox)sender).Items.Count == 0)
            {
                return;
            }

            // MouseEventArgs is already in client coordinates. A click below the last row gives -1
            // and starts no drag.
            int index = ((ListBox)sender).IndexFromPoint(e.X, e.Y);
            if (index < 0) return;

            // The displayed text is the drag payload. A drop anywhere that does not return Move
            // leaves the source row in place.
            var moduleName = ((ListBox)sender).Items[index].ToString();

            // DoDragDrop blocks until the drop ends. A drop into this list at or before the
            // original index pushes the original down one row. The name check picks the row to
            // remove.
            if (DoDragDrop(moduleName, DragDropEffects.Move) == DragDropEffects.Move)
            {
                if (moduleName == ((ListBox)sender).Items[index].ToString())
                {
                    ((ListBox)sender).Items.RemoveAt(index);
                }
                else
                {
                    ((ListBox)sender).Items.RemoveAt(index + 1);
                }
            }
        }

        void onDeleteAllModulesButtonClick(object sender, EventArgs e)
        {
            mModuleWrapper.Items.Clear();
            acitvateLoadCfgButton(false);
        }

        void onLoadFileButtonClick(object sender, EventArgs e)
        {
            // Clearing also clears the selection, so addItem appends the loaded modules in file
            // order. If loading yields null or nothing, the list stays empty.
            mModuleWrapper.Items.Clear();
            // The result replaces the previous value even when it is null, so a failed load drops
            // the earlier file's configuration.
            mLastLoadedConfigs = FileManager.loadConfiguration("");
            if (mLastLoadedConfigs != null && mLastLoadedConfigs.Count > 0)
            {
                acitvateLoadCfgButton(true);
                // Units are appended in dictionary order. Any MM entry in a module list becomes a
                // separator string through addItem.
                foreach (var config in mLastLoadedConfigs)
                {
                    foreach (var module in config.Value.modules)
                    {
                        addItem(module.type);
                    }
                }
            }
        }

        void onModuleButtonClicked(object sender, EventArgs e)
        {
            var button = sender as AuModuleButton;
            if (button != null)
            {
                // Adding a module by hand makes the list differ from the loaded file, so the
                // file-based start is disabled.
                acitvateLoadCfgButton(false);
                // The unit separation button carries MM, so it appends a separator instead of a
                // module.
                addItem(button.moduleType);
            }
        }

        private void onSelectedItemDeleteButtonClick(object sender, EventArgs e)
        {
            // With no selection nothing is removed, and the loaded-configuration state is kept.
            int index = 0;
            if (mModuleWrapper.SelectedItem != null)
            {
                index = mModuleWrapper.SelectedIndex;
                mModuleWrapper.Items.RemoveAt(index);
                acitvateLoadCfgButton(false);
            }
        }

        /// <summary>
        /// Starts the emulator with the composed modules, no event groups and an empty byte array
        /// for each unit.
        /// </summary>
        private void onStartEmulatedUnitButtonClick(object sender, EventArgs e)
        {
            Dictionary<byte, Configuration> configuration = new Dictionary<byte, Configuration>();

            // getModules creates fresh models on every call, so repeated starts do not share
            // module objects.
            foreach (var module in getModules())
            {
                configuration.Add(module.Key, new Configuration(module.Value,
                                                                new List<JALBETIA.ManagerLayer.Models.EventGroups.EventGroupModel>(),
                                                                new byte[0]));
            }

            mEmulatorListener.startEmulation(new EmulatorDevice(configuration));
        }

        /// <summary>
        /// Same as the plain start, but each unit gets the default event groups for its module
        /// list.
        /// </summary>
        private void onStartEmulatedUnitWithDefConfigButtonClick(object sender, EventArgs e)
        {
            var defaultConfigurations = new Dictionary<byte, Configuration>();

            foreach (var module in getModules())
            {
                // The default event groups are derived from the unit's full list, including the MM
                // model that getModules puts first.
                defaultConfigurations.Add(module.Key, new Configuration(module.Value,
                                                                        Configuration.getDefaultEventGroups(module.Value),
                                                                        new byte[0]));
            }

            mEmulatorListener.startEmulation(new EmulatorDevice(defaultConfigurations));
        }

        private void startEmulationWithCfg_Click(object sender, EventArgs e)
        {
            // Holds only after a successful file load that no module button has since invalidated.
            if (mLastLoadedConfigs != null)
            {
                mEmulatorListener.startEmulation(new EmulatorDevice(mLastLoadedConfigs));
            }
        }

        #region generated stuff

        /// <summary>
        /// Disposes the designer container when called with disposing true, then lets Form dispose
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The list is OwnerDrawFixed with a 26-pixel row height,
        /// startEmulationWithCfg starts disabled, and each module button routes to
        /// onModuleButtonClicked with only its moduleType differing.
        /// </summary>
        private void InitializeComponent()
        {
            this.mModuleWrapper = new System.Windows.Forms.ListBox();
            this.startEmulatedUnitWithDefConfigButton = new System.Windows.Forms.Button();
            this.deleteSelectedModuleButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.l_vendor = new System.Windows.Forms.Label();
            this.l_version = new System.Windows.Forms.Label();
            this.l_date = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.loadFromDataBaseCustomerOrderButton = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.deleteAllModulesButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.loadFromDataBaseIdButton = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.loadFileButton = new System.Windows.Forms.Button();
            this.startEmulatedUnitButtonClick = new System.Windows.Forms.Button();
            this.unitSeperationButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.cccModuleButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.knxModule = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.relaisModuleButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.weatherModulButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.intelligentDriveModule = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.driveModulExtendedButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.driveModuleButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.sensorModulButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.controlModulButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.powerModulButton = new JALBETIA.PresentationLayer.CustomUiElements.AuModuleButton();
            this.startEmulationWithCfg = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mModuleWrapper
            // 
            this.mModuleWrapper.AllowDrop = true;
            this.mModuleWrapper.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.mModuleWrapper.FormattingEnabled = true;
            this.mModuleWrapper.ItemHeight = 26;
            this.mModuleWrapper.Location = new System.Drawing.Point(170, 12);
            this.mModuleWrapper.Name = "mModuleWrapper";
            this.mModuleWrapper.Size = new System.Drawing.Size(271, 524);
            this.mModuleWrapper.TabIndex = 0;
            // 
            // startEmulatedUnitWithDefConfigButton
            // 
            this.startEmulatedUnitWithDefConfigButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startEmulatedUnitWithDefConfigButton.Location = new System.Drawing.Point(170, 571);
            this.startEmulatedUnitWithDefConfigButton.Name = "_LOAD_IN_APP_WITH_DEF_CONFIG";
            this.startEmulatedUnitWithDefConfigButton.Size = new System.Drawing.Size(271, 23);
            this.startEmulatedUnitWithDefConfigButton.TabIndex = 1;
            this.startEmulatedUnitWithDefConfigButton.Text = global::JALBETIA.Resources.Languages.strings._LOAD_IN_APP_WITH_DEF_CONFIG;
            this.startEmulatedUnitWithDefConfigButton.UseVisualStyleBackColor = true;
            this.startEmulatedUnitWithDefConfigButton.Click += new System.EventHandler(this.onStartEmulatedUnitWithDefConfigButtonClick);
            // 
            // deleteSelectedModuleButton
            // 
            this.deleteSelectedModuleButton.Location = new System.Drawing.Point(447, 475);
            this.deleteSelectedModuleButton.Name = "_DELETE_SELECTION";
            this.deleteSelectedModuleButton.Size = new System.Drawing.Size(113, 23);
            this.deleteSelectedModuleButton.TabIndex = 9;
            this.deleteSelectedModuleButton.Text = global::JALBETIA.Resources.Languages.strings._DELETE_SELECTION;
            this.deleteSelectedModuleButton.UseVisualStyleBackColor = true;
            this.deleteSelectedModuleButton.Click += new System.EventHandler(this.onSelectedItemDeleteButtonClick);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(504, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Emulator Core:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // l_vendor
            // 
            this.l_vendor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.l_vendor.Location = new System.Drawing.Point(504, 25);
            this.l_vendor.Name = "l_vendor";
            this.l_vendor.Size = new System.Drawing.Size(149, 13);
            this.l_vendor.TabIndex = 11;
            this.l_vendor.Text = "vendor";
            this.l_vendor.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // l_version
            // 
            this.l_version.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.l_version.Location = new System.Drawing.Point(504, 38);
            this.l_version.Name = "l_version";
            this.l_version.Size = new System.Drawing.Size(149, 13);
            this.l_version.TabIndex = 12;
            this.l_version.Text = "version";
            this.l_version.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // l_date
            // 
            this.l_date.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.l_date.Location = new System.Drawing.Point(504, 51);
            this.l_date.Name = "l_date";
            this.l_date.Size = new System.Drawing.Size(149, 13);
            this.l_date.TabIndex = 13;
            this.l_date.Text = "date";
            this.l_date.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.loadFromDataBaseCustomerOrderButton);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Location = new System.Drawing.Point(12, 90);
            this.groupBox1.Name = "_LOAD_SALES_ORDER";
            this.groupBox1.Size = new System.Drawing.Size(152, 100);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = global::JALBETIA.Resources.Languages.strings._LOAD_SALES_ORDER;
            this.groupBox1.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(6, 45);
            this.checkBox1.Name = "_LAST_EXISTING_CONFIG";
            this.checkBox1.Size = new System.Drawing.Size(138, 17);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = global::JALBETIA.Resources.Languages.strings._LAST_EXISTING_CONFIG;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(119, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = ":KA";
            // 
            // loadFromDataBaseCustomerOrderButton
            // 
            this.loadFromDataBaseCustomerOrderButton.Location = new System.Drawing.Point(3, 68);
            this.loadFromDataBaseCustomerOrderButton.Name = "_LOAD_FROM_DB";
            this.loadFromDataBaseCustomerOrderButton.Size = new System.Drawing.Size(140, 23);
            this.loadFromDataBaseCustomerOrderButton.TabIndex = 1;
            this.loadFromDataBaseCustomerOrderButton.Text = global::JALBETIA.Resources.Languages.strings._LOAD_FROM_DB;
            this.loadFromDataBaseCustomerOrderButton.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(6, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(107, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // deleteAllModulesButton
            // 
            this.deleteAllModulesButton.Location = new System.Drawing.Point(447, 504);
            this.deleteAllModulesButton.Name = "_DELETE_ALL";
            this.deleteAllModulesButton.Size = new System.Drawing.Size(113, 23);
            this.deleteAllModulesButton.TabIndex = 15;
            this.deleteAllModulesButton.Text = global::JALBETIA.Resources.Languages.strings._DELETE_ALL;
            this.deleteAllModulesButton.UseVisualStyleBackColor = true;
            this.deleteAllModulesButton.Click += new System.EventHandler(this.onDeleteAllModulesButtonClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.loadFromDataBaseIdButton);
            this.groupBox2.Controls.Add(this.textBox2);
            this.groupBox2.Location = new System.Drawing.Point(12, 196);
            this.groupBox2.Name = "_LOAD_DB_ID";
            this.groupBox2.Size = new System.Drawing.Size(152, 76);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = global::JALBETIA.Resources.Languages.strings._LOAD_DB_ID;
            this.groupBox2.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(119, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(21, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = ":ID";
            // 
            // loadFromDataBaseIdButton
            // 
            this.loadFromDataBaseIdButton.Location = new System.Drawing.Point(3, 45);
            this.loadFromDataBaseIdButton.Name = "loadFromDataBaseIdButton";
            this.loadFromDataBaseIdButton.Size = new System.Drawing.Size(141, 23);
            this.loadFromDataBaseIdButton.TabIndex = 1;
            this.loadFromDataBaseIdButton.Text = "lade aus DB";
            this.loadFromDataBaseIdButton.UseVisualStyleBackColor = true;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(6, 19);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(107, 20);
            this.textBox2.TabIndex = 0;
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.loadFileButton);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "_LOAD_FILE";
            this.groupBox3.Size = new System.Drawing.Size(152, 72);
            this.groupBox3.TabIndex = 17;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = global::JALBETIA.Resources.Languages.strings._LOAD_FILE;
            // 
            // loadFileButton
            // 
            this.loadFileButton.Location = new System.Drawing.Point(6, 19);
            this.loadFileButton.Name = "_LOAD_CONFIG_FILE";
            this.loadFileButton.Size = new System.Drawing.Size(137, 23);
            this.loadFileButton.TabIndex = 0;
            this.loadFileButton.Text = global::JALBETIA.Resources.Languages.strings._LOAD_CONFIG_FILE;
            this.loadFileButton.UseVisualStyleBackColor = true;
            this.loadFileButton.Click += new System.EventHandler(this.onLoadFileButtonClick);
            // 
            // startEmulatedUnitButtonClick
            // 
            this.startEmulatedUnitButtonClick.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startEmulatedUnitButtonClick.Location = new System.Drawing.Point(170, 542);
            this.startEmulatedUnitButtonClick.Name = "_LOAD_IN_APP_WITHOUT_DEF_CFG";
            this.startEmulatedUnitButtonClick.Size = new System.Drawing.Size(271, 23);
            this.startEmulatedUnitButtonClick.TabIndex = 1;
            this.startEmulatedUnitButtonClick.Text = global::JALBETIA.Resources.Languages.strings._LOAD_IN_APP_WITHOUT_DEF_CFG;
            this.startEmulatedUnitButtonClick.UseVisualStyleBackColor = true;
            this.startEmulatedUnitButtonClick.Click += new System.EventHandler(this.onStartEmulatedUnitButtonClick);
            // 
            // unitSeperationButton
            // 
            this.unitSeperationButton.Location = new System.Drawing.Point(447, 356);
            this.unitSeperationButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.MM;
            this.unitSeperationButton.Name = "_UNIT_SEPERATOR";
            this.unitSeperationButton.Size = new System.Drawing.Size(113, 23);
            this.unitSeperationButton.TabIndex = 33;
            this.unitSeperationButton.Text = global::JALBETIA.Resources.Languages.strings._UNIT_SEPERATOR;
            this.unitSeperationButton.UseVisualStyleBackColor = true;
            this.unitSeperationButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // cccModuleButton
            // 
            this.cccModuleButton.Location = new System.Drawing.Point(447, 315);
            this.cccModuleButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.CCC;
            this.cccModuleButton.Name = "cccModuleButton";
            this.cccModuleButton.Size = new System.Drawing.Size(65, 23);
            this.cccModuleButton.TabIndex = 32;
            this.cccModuleButton.Text = "Status";
            this.cccModuleButton.UseVisualStyleBackColor = true;
            this.cccModuleButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // knxModule
            // 
            this.knxModule.Location = new System.Drawing.Point(447, 275);
            this.knxModule.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.IMK;
            this.knxModule.Name = "knxModule";
            this.knxModule.Size = new System.Drawing.Size(65, 23);
            this.knxModule.TabIndex = 30;
            this.knxModule.Text = "IMK";
            this.knxModule.UseVisualStyleBackColor = true;
            this.knxModule.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // relaisModuleButton
            // 
            this.relaisModuleButton.Location = new System.Drawing.Point(447, 236);
            this.relaisModuleButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.RM6;
            this.relaisModuleButton.Name = "relaisModuleButton";
            this.relaisModuleButton.Size = new System.Drawing.Size(65, 23);
            this.relaisModuleButton.TabIndex = 29;
            this.relaisModuleButton.Text = "RM6";
            this.relaisModuleButton.UseVisualStyleBackColor = true;
            this.relaisModuleButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // weatherModulButton
            // 
            this.weatherModulButton.Location = new System.Drawing.Point(447, 196);
            this.weatherModulButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.WM;
            this.weatherModulButton.Name = "weatherModulButton";
            this.weatherModulButton.Size = new System.Drawing.Size(65, 23);
            this.weatherModulButton.TabIndex = 28;
            this.weatherModulButton.Text = "WM";
            this.weatherModulButton.UseVisualStyleBackColor = true;
            this.weatherModulButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // intelligentDriveModule
            // 
            this.intelligentDriveModule.Location = new System.Drawing.Point(589, 155);
            this.intelligentDriveModule.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.IDM;
            this.intelligentDriveModule.Name = "intelligentDriveModule";
            this.intelligentDriveModule.Size = new System.Drawing.Size(65, 23);
            this.intelligentDriveModule.TabIndex = 27;
            this.intelligentDriveModule.Text = "IDM";
            this.intelligentDriveModule.UseVisualStyleBackColor = true;
            this.intelligentDriveModule.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // driveModulExtendedButton
            // 
            this.driveModulExtendedButton.Location = new System.Drawing.Point(518, 155);
            this.driveModulExtendedButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.DMX;
            this.driveModulExtendedButton.Name = "driveModulExtendedButton";
            this.driveModulExtendedButton.Size = new System.Drawing.Size(65, 23);
            this.driveModulExtendedButton.TabIndex = 26;
            this.driveModulExtendedButton.Text = "DMX";
            this.driveModulExtendedButton.UseVisualStyleBackColor = true;
            this.driveModulExtendedButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // driveModuleButton
            // 
            this.driveModuleButton.Location = new System.Drawing.Point(447, 155);
            this.driveModuleButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.DM;
            this.driveModuleButton.Name = "driveModuleButton";
            this.driveModuleButton.Size = new System.Drawing.Size(65, 23);
            this.driveModuleButton.TabIndex = 25;
            this.driveModuleButton.Text = "DM";
            this.driveModuleButton.UseVisualStyleBackColor = true;
            this.driveModuleButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // sensorModulButton
            // 
            this.sensorModulButton.Location = new System.Drawing.Point(518, 115);
            this.sensorModulButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.SM;
            this.sensorModulButton.Name = "sensorModulButton";
            this.sensorModulButton.Size = new System.Drawing.Size(65, 23);
            this.sensorModulButton.TabIndex = 24;
            this.sensorModulButton.Text = "SM";
            this.sensorModulButton.UseVisualStyleBackColor = true;
            this.sensorModulButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // controlModulButton
            // 
            this.controlModulButton.Location = new System.Drawing.Point(447, 115);
            this.controlModulButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.CM;
            this.controlModulButton.Name = "controlModulButton";
            this.controlModulButton.Size = new System.Drawing.Size(65, 23);
            this.controlModulButton.TabIndex = 23;
            this.controlModulButton.Text = "CM";
            this.controlModulButton.UseVisualStyleBackColor = true;
            this.controlModulButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // powerModulButton
            // 
            this.powerModulButton.Location = new System.Drawing.Point(447, 77);
            this.powerModulButton.moduleType = JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel.ModuleType.PM;
            this.powerModulButton.Name = "powerModulButton";
            this.powerModulButton.Size = new System.Drawing.Size(65, 23);
            this.powerModulButton.TabIndex = 22;
            this.powerModulButton.Text = "PM";
            this.powerModulButton.UseVisualStyleBackColor = true;
            this.powerModulButton.Click += new System.EventHandler(this.onModuleButtonClicked);
            // 
            // startEmulationWithCfg
            // 
            this.startEmulationWithCfg.Enabled = false;
            this.startEmulationWithCfg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startEmulationWithCfg.Location = new System.Drawing.Point(170, 600);
            this.startEmulationWithCfg.Name = "_LOAD_IN_APP_WITH_CONFIG";
            this.startEmulationWithCfg.Size = new System.Drawing.Size(271, 23);
            this.startEmulationWithCfg.TabIndex = 34;
            this.startEmulationWithCfg.Text = global::JALBETIA.Resources.Languages.strings._LOAD_IN_APP_WITH_CONFIG;
            this.startEmulationWithCfg.UseVisualStyleBackColor = true;
            this.startEmulationWithCfg.Click += new System.EventHandler(this.startEmulationWithCfg_Click);
            // 
            // EmulatorDeviceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(665, 637);
            this.Controls.Add(this.startEmulationWithCfg);
            this.Controls.Add(this.unitSeperationButton);
            this.Controls.Add(this.cccModuleButton);
            this.Controls.Add(this.knxModule);
            this.Controls.Add(this.relaisModuleButton);
            this.Controls.Add(this.weatherModulButton);
            this.Controls.Add(this.intelligentDriveModule);
            this.Controls.Add(this.driveModulExtendedButton);
            this.Controls.Add(this.driveModuleButton);
            this.Controls.Add(this.sensorModulButton);
            this.Controls.Add(this.controlModulButton);
            this.Controls.Add(this.powerModulButton);
            this.Controls.Add(this.startEmulatedUnitButtonClick);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.deleteAllModulesButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.l_date);
            this.Controls.Add(this.l_version);
            this.Controls.Add(this.l_vendor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.deleteSelectedModuleButton);
            this.Controls.Add(this.startEmulatedUnitWithDefConfigButton);
            this.Controls.Add(this.mModuleWrapper);
            this.Name = "EmulatorDeviceView";
            this.Text = "Emulator";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
