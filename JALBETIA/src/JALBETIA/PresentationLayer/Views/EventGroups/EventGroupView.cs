using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using JALBETIA.Properties;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views.EventGroups
{
    /// <summary>
    /// This class is used to display the event group views
    /// </summary>
    public class EventGroupView : UserControl
    {
        /// <summary>
        /// Options enum
        /// All possible Options to edit, show or change and ecxadctly fit to the
        /// event group model
        /// </summary>
        public enum Options
        {
            LAYOUTPANEL_SENSORS_ACTORS,
            LAYOUTPANEL_OPTIONS,
            GROUPBOX_TIME_PICKER,
            GROUPBOX_CONDITIONS,
            GROUPBOX_CLOSING_SEQUENCE_OPTIONS,
            GROUPBOX_IDM_KNX_OPTIONS,
            GROUPBOX_TIPTRONIC_OPTIONS,
            GROUPBOX_TIME_ACTION_PICKER,
            GROUPBOX_SENSORS,
            GROUPBOX_ACTORS,
            GROUPBOX_ACTIVATE_SHEV,
            GROUPBOX_RESET_SHEV,
            RADIO_BUTTON_TIME_ACTION_OPEN,
            RADIO_BUTTON_TIME_ACTION_CLOSE,
            CHECKBOX_TIPTRONIC_SILENT_MODE,
            CHECKBOX_TIME_MONDAY,
            CHECKBOX_TIME_TUESDAY,
            CHECKBOX_TIME_WENDESDAY,
            CHECKBOX_TIME_THURSTDAY,
            CHECKBOX_TIME_FRIDAY,
            CHECKBOX_TIME_SATURDAY,
            CHECKBOX_TIME_SUNDAY,
            RADIO_BUTTON_TIME_ACTION_RESET,
            CHECKBOX_CAN_RESET_SHEV,
            CHECKBOX_DIRECTION_EMG_OPEN_INVERTED,
            CHECKBOX_CLOSE_WINDOWS_WHEN_RESET,
            CHECKBOX_CAN_ACTIVATE_SHEV,
            CHECKBOX_CAN_CLOSE_VENT_GROUP,
            CHECKBOX_CAN_OPEN_VENT_GROUP,
            NUMBER_CONDITIONS_DELAY,
            NUMBER_IDM_KNX_OPEN_STREAK,
            NUMBER_IDM_KNX_OPEN_SPEED,
            NUMBER_IDM_KNX_CLOSE_STREAK,
            NUMBER_IDM_KNX_CLOSE_SPEED,
            NUMBER_TIPTRONIC_STREAK,
            NUMBER_TIME_HOUR,
            NUMBER_TIME_MINUTE,
            NUMBER_PRIORITY,
            TEXT_EVENT_GROUP_NAME,
            TEXT_DESCRIPTION,
            BUTTON_TIME_WEEKDAYS,
            BUTTON_TIME_WEEKEND,
            BUTTON_RENAME_GROUP,
            GROUPBOX_IDM_WEATHER_OPTIONS,
            COMBOBOX_TIME_ACTION_PICKER
        }
        private FlowLayoutPanel mHorizontalFlowLayout;
        private List<Control> mActors = new List<Control>();
        private AuFlowLayoutPanel mOptionsflowWrapper;
        private Dictionary<Options, Control> mOptionControls = new Dictionary<Options, Control>();
        private List<Control> mSensors = new List<Control>();
        private IContainer components;
        private ContextMenuStrip mModulContextMenu;
        //POINT FROM WHICH THE AUTO PANEL STARTS
        private static int X_COORD_GROUPBOX = 20;
        private static int Y_COORD_GROUPBOX = 50;
        private ToolStripMenuItem mContextMenuItem;
        private FlowLayoutPanel mFlowLayout;
        /// <summary>
        /// With standart no type first
        /// </summary>
        public EventGroupView()
        {
            InitializeComponent();
            // This constructor creates no mHorizontalFlowLayout, so getNewCanFlow needs a view
            // built with the typed constructor.
            addGroupNameLabel(EventGroupController.Type.NONE);
        }
        /// <summary>
        /// With a specific type.
        /// This constructs, which gets a type as parameter,
        /// have to be used to constuct this class.
        /// Otherwise child classes of this class could simply not work
        /// </summary>
        /// <param name="type"></param>
        public EventGroupView(EventGroupController.Type type)
        {
            InitializeComponent();
            // The label must exist before any subclass code runs; for TIME groups no rename button
            // is created.
            addGroupNameLabel(type);
            // Row that holds the side-by-side columns returned by getNewCanFlow.
            mHorizontalFlowLayout = new FlowLayoutPanel();
            mHorizontalFlowLayout.FlowDirection = FlowDirection.LeftToRight;
            mHorizontalFlowLayout.AutoSize = true;
            mFlowLayout.Controls.Add(mHorizontalFlowLayout);
        }
        /// <summary>
        /// Actors visible for the user
        /// </summary>
        public List<Control> actors
        {
            get { return mActors; }
        }
        /// <summary>
        /// All visible option controls.
        /// Could be used to check options
        /// </summary>
        public Dictionary<Options, Control> optionControls
        {
            get { return mOptionControls; }
        }
        /// <summary>
        /// Sensors visible for the user
        /// </summary>
        public List<Control> sensors
        {
            get { return mSensors; }
        }
        /// <summary>
        /// Adds a new list of actors. So each actor will get a checkbox and will be put on a panel
        /// Could be called multiple times for speerated actors
        /// </summary>
        /// <param name="optionType">Which option type should be used</param>
        /// <param name="availableActors">The actors, which should be used as options</param>
        /// <param name="name">The name of the resulting checkbox group name</param>
        /// <param name="contorlUnitName">Control unit name to translate</param>
        public void addActors(Options optionType, List<IAuSensorActor> availableActors, string name, string contorlUnitName, FlowLayoutPanel canFlow)
        {
            // Creating a horizontal can panel
            FlowLayoutPanel canPanel = new FlowLayoutPanel();
            canPanel.AutoSize = true;
            canFlow.Controls.Add(canPanel);

            // Creating a groupbox out of a name parameter
            Dictionary<AuSensorActorType, AuCheckBoxGroupBox> groupBoxes = new Dictionary<AuSensorActorType, AuCheckBoxGroupBox>();
            AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox(name, contorlUnitName);

            // Creating flowlayout panel to auto put each control next to the other
            FlowLayoutPanel flowLayoutGroupBox = AuUiElementFactory.getNewFlowLayout(FlowDirection.TopDown, X_COORD_GROUPBOX, Y_COORD_GROUPBOX);

            // putting it inside
            newGroupBox.Controls.Add(flowLayoutGroupBox);
            canPanel.Controls.Add(newGroupBox);
            // put the actors option type in options dict
            if (!mOptionControls.ContainsKey(optionType))
            {
                // Only the first call for an optionType registers its group box. Later calls with
                // the same optionType still build and show a box, but it is not tracked.
                mOptionControls.Add(optionType, newGroupBox);
            }

            //checking if available sensors are containing something
            if (availableActors.Count != 0)
            {
                foreach (IAuSensorActor actor in availableActors)
                {
                    Control checkBox;
                    // Sensors/actors in state multiple become radio buttons, so only one of them
                    // can be chosen within the same container. All others become independent
                    // checkboxes.
                    if (actor.state == State.multiple)
                    {
                        checkBox = new AuSensorActorRadioButton(actor);
                    }
                    else
                    {
                        checkBox = new AuCheckBox(actor);
                    }
                    //Checking for RM6 outlet. Since only the last part af the outlet is an name adress
                    //eg current_0 | voltage_0 are the names
                    if (actor.module.type == StandardModuleModel.ModuleType.RM6)
                    {
                        // RM6 outlets of one type share the module, so the outlet name is
                        // appended. For example, canId 1, module id 3 and name current_0 give
                        // "1_mod3_actor_", then the type, then "_current_0".
                        checkBox.Name = actor.module.canId + "_mod" + actor.module.id + "_actor_" + actor.getSensorActorType() + "_" + actor.getName(false);
                    }
                    else
                    {
                        checkBox.Name = actor.module.canId + "_mod" + actor.module.id + "_actor_" + actor.getSensorActorType();
                    }
                    mActors.Add(checkBox);
                    // One sub box per sensor/actor type, created in the order each type first
                    // appears in the list.
                    if (!groupBoxes.ContainsKey(actor.getSensorActorType()))
                    {
                        groupBoxes.Add(actor.getSensorActorType(), AuUiElementFactory.getNewAuCheckBoxGroupBox(3, actor.getSensorActorType().ToString()));
                        flowLayoutGroupBox.Controls.Add(groupBoxes[actor.getSensorActorType()]);
                    }
                    groupBoxes[actor.getSensorActorType()].addControl(checkBox);
                }
            }
            else
            {
                // set empty flowLayout default size
                setFlowLayoutPanelDefaultSize(flowLayoutGroupBox);
            }
        }
        /// <summary>
        /// Adds group name label to the view
        /// </summary>
        /// <param name="type">Given for auto create with translation</param>
        public bool addGroupNameLabel(EventGroupController.Type type)
        {
            // Idempotent: once the name label exists, a second call adds neither label nor button
            // and returns false.
            if (!mOptionControls.ContainsKey(Options.TEXT_EVENT_GROUP_NAME))
            {
                // TIME groups get no rename button, which is why setRenameButtonHandler checks for
                // the key.
                if (type != EventGroupController.Type.TIME)
                {
                    Button button = AuUiElementFactory.getNewImageButton("mEditLabelButton", Properties.Resources.ico_edit_30w, 30, 30, 8, 13);
                    mOptionControls.Add(Options.BUTTON_RENAME_GROUP, button);
                    Controls.Add(button);
                }
                Label lbl = AuUiElementFactory.getNewEventGroupTitle("eventGroupNameLabel");
                mOptionControls.Add(Options.TEXT_EVENT_GROUP_NAME, lbl);
                Controls.Add(lbl);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds an option as a groupbox.
        /// It could be possible, that there are option which for example only could be seen with a specific group type.
        /// </summary>
        /// <param name="optionType"></param>
        public void addOption(Options optionType)
        {
            bool canAdd = false;
            // Does nothing until addOptionsPanel has set mOptionsflowWrapper, which is why the
            // add*Options methods call addOptionsPanel first.
            if (mOptionsflowWrapper != null && !mOptionControls.ContainsKey(optionType))
            {
                AuCheckBoxGroupBox groupBox = null;
                switch (optionType)
                {
                    case Options.GROUPBOX_ACTIVATE_SHEV:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_ACTIVATE_SHEV");
                        // canAdd holds the result of the last tryToAdd in each case, so the box is
                        // shown only when that last child was newly registered.
                        canAdd = tryToAdd(Options.CHECKBOX_CAN_ACTIVATE_SHEV, AuUiElementFactory.addNewCheckBox(groupBox, "_SHEVGROUP_CAN_ACTIVATE_SHEV", onCanActivateShevChanged, true));
                        canAdd = tryToAdd(Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED, AuUiElementFactory.addNewCheckBox(groupBox, "_DIRECTION_EMG_OPEN_INVERTED", onDirectionEmgOpenInvertedChanged, false));
                        break;
                    case Options.GROUPBOX_RESET_SHEV:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_RESET_SHEV");
                        canAdd = tryToAdd(Options.CHECKBOX_CAN_RESET_SHEV, AuUiElementFactory.addNewCheckBox(groupBox, "_SHEVGROUP_CAN_RESET_SHEV", onCanResetShevChanged, true));
                        canAdd = tryToAdd(Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET, AuUiElementFactory.addNewCheckBox(groupBox, "_CLOSE_WINDOWS_WHEN_RESET", null, false));
                        break;
                    case Options.GROUPBOX_CONDITIONS:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_CONDITIONS");
                        // The delay goes up to 300 seconds.
                        canAdd = tryToAdd(Options.NUMBER_CONDITIONS_DELAY, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_DELAY", 300, 0, 0, "s", null, 0));
                        break;
                    case Options.GROUPBOX_CLOSING_SEQUENCE_OPTIONS:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "_CLOSING_SEQUENCE_OPTIONS");
                        canAdd = tryToAdd(Options.CHECKBOX_CAN_OPEN_VENT_GROUP, AuUiElementFactory.addNewCheckBox(groupBox, "_CAN_OPEN", onCanOpenChanged, true));
                        canAdd = tryToAdd(Options.CHECKBOX_CAN_CLOSE_VENT_GROUP, AuUiElementFactory.addNewCheckBox(groupBox, "_CAN_CLOSE", onCanCloseChanged, true));
                        // This shares the NUMBER_CONDITIONS_DELAY key with GROUPBOX_CONDITIONS.
                        // Whichever group is added first owns the delay control, and a later
                        // group's delay panel is not registered.
                        canAdd = tryToAdd(Options.NUMBER_CONDITIONS_DELAY, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_DELAY", 300, 0, 0, "s", null, 0));
                        break;
                    case Options.GROUPBOX_IDM_KNX_OPTIONS:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_IDM_KNX_OPTIONS");
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_OPEN_STREAK, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_OPEN_STREAK", 100, 0, 0, "%", null, 0));
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_OPEN_SPEED, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_OPEN_SPEED", 100, 0, 0, "%", null, 0));
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_CLOSE_STREAK, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_CLOSE_STREAK", 100, 0, 0, "%", null, 0));
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_CLOSE_SPEED, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_CLOSE_SPEED", 100, 0, 0, "%", null, 0));
                        break;
                    case Options.GROUPBOX_IDM_WEATHER_OPTIONS:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_IDM_OPTIONS");
                        // The weather group reuses the IDM/KNX close keys, so code that reads or
                        // sets them treats both groups alike. Only the close streak here starts at
                        // 10.
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_CLOSE_STREAK, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_CLOSE_STREAK", 100, 0, 0, "%", null, 10));
                        canAdd = tryToAdd(Options.NUMBER_IDM_KNX_CLOSE_SPEED, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_CLOSE_SPEED", 100, 0, 0, "%", null, 0));
                        break;
                    case Options.GROUPBOX_TIPTRONIC_OPTIONS:
                        groupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_TIPTRONIC_OPTIONS");
                        canAdd = tryToAdd(Options.NUMBER_TIPTRONIC_STREAK, AuUiElementFactory.addNewAuNumericPanel(groupBox, "_OPEN_STREAK", 100, 0, 0, "%", null, 0));
                        canAdd = tryToAdd(Options.CHECKBOX_TIPTRONIC_SILENT_MODE, AuUiElementFactory.addNewCheckBox(groupBox, "_SILENT_MODE", null, false));
                        break;
                    case Options.GROUPBOX_TIME_ACTION_PICKER:
                        break;
                    case Options.GROUPBOX_SENSORS:
                        break;
                    case Options.GROUPBOX_ACTORS:
                        break;
                }
                if (groupBox != null & canAdd)
                {
                    this.mOptionsflowWrapper.addControl(groupBox);
                }
            }
        }
        /// <summary>
        /// Adds only the options panel for all options.
        /// Should be used before any other option is added
        /// </summary>
        public void addOptionsPanel(int maxPrio)
        {
            // Adding options groupbox
            if (mOptionControls.ContainsKey(Options.LAYOUTPANEL_OPTIONS))
            {
                mOptionsflowWrapper = (AuFlowLayoutPanel)mOptionControls[Options.LAYOUTPANEL_OPTIONS];
                return;
            }

            AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox("_OPTIONS", "");
            mOptionsflowWrapper = new AuFlowLayoutPanel(1, 440);
            mOptionsflowWrapper.Location = new System.Drawing.Point(X_COORD_GROUPBOX, Y_COORD_GROUPBOX);
            newGroupBox.Controls.Add(mOptionsflowWrapper);
            mOptionControls.Add(Options.LAYOUTPANEL_OPTIONS, mOptionsflowWrapper);

            // Adding priority data
            AuCheckBoxGroupBox priorityGroupBox = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_PRIORITY");
            if (!mOptionControls.ContainsKey(Options.NUMBER_PRIORITY))
            {
                Label title = new Label();
                title.Name = "_PRIORITY";
                title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                title.Text = strings._PRIORITY;
                priorityGroupBox.addControl(title);

                // maxPrio bounds the priority, for example 5 for SHEV and 9 for VENT and WEATHER.
                tryToAdd(Options.NUMBER_PRIORITY, AuUiElementFactory.addNewAuNumericPanel(priorityGroupBox, "", maxPrio, 1, 0, "", null, 0));
                mOptionsflowWrapper.addControl(priorityGroupBox);
            }
            // The options box is appended to mFlowLayout here, so calling this before
            // addDescription keeps the options above the description.
            mFlowLayout.Controls.Add(newGroupBox);
        }
        /// <summary>
        /// Adds a new list of sensors. So each sensors will get a checkbox and will be put on a panel.
        /// Could be called multiple times for speerated sensors.
        /// </summary>
        /// <param name="optionType">Which option type should be used</param>
        /// <param name="availableSensors">The sensors, which should be used as options</param>
        /// <param name="name">The name of the resulting checkbox group name</param>
        /// <param name="contorlUnitName">Control unit name to translate</param>
        /// <param name="type">The type from which the event group it is. A group of sensors is only editable from its specific event group. Even f t could be used in multiple groups</param>
        public void addSensors(Options optionType, List<IAuSensorActor> availableSensors, string name, string contorlUnitName, EventGroupController.Type type, FlowLayoutPanel canFlow)
        {
            // Creating a horizontal can panel
            FlowLayoutPanel canPanel = new FlowLayoutPanel();
            canPanel.AutoSize = true;
            canFlow.Controls.Add(canPanel);

            // Creating a groupbox out of a name parameter
            Dictionary<string, AuCheckBoxGroupBox> groupBoxes = new Dictionary<string, AuCheckBoxGroupBox>();
            AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox(name, contorlUnitName);

            // Creating flowlayout panel to auto put each control next to the other
            FlowLayoutPanel flowLayoutGroupBox = AuUiElementFactory.getNewFlowLayout(FlowDirection.TopDown, X_COORD_GROUPBOX, Y_COORD_GROUPBOX);

            // putting it inside
            newGroupBox.Controls.Add(flowLayoutGroupBox);
            canPanel.Controls.Add(newGroupBox);

            // put the actors option type in options dict
            if (!mOptionControls.ContainsKey(optionType))
            {
                mOptionControls.Add(optionType, newGroupBox);
            }

            //checking if available sensors are containing something
            if (availableSensors.Count != 0)
            {
                foreach (IAuSensorActor sensor in availableSensors)
                {
                    Control checkBox;
                    if (sensor.state == State.multiple)
                    {
                        checkBox = new AuSensorActorRadioButton(sensor);
                    }
                    else
                    {
                        checkBox = new AuCheckBox(sensor);
                    }
                    // Naming the checkbox to map it in the event group model
                    // onwhich position this sensor is, so it could be loaded again
                    checkBox.Name = sensor.module.canId + "_mod" + sensor.module.id + "_sensor_" + sensor.getSensorActorType();
                    //Checking if the module is an imk. Since the imk has multiple identical buttons there is an extra case switch necessary
                    if (sensor.module.type == StandardModuleModel.ModuleType.IMK)
                    {
                        // Identical IMK buttons would otherwise get the same name, so the sensor
                        // name is appended to keep each one distinct.
                        checkBox.Name = sensor.module.canId + "_mod" + sensor.module.id + "_sensor_" + sensor.getSensorActorType() + "_" + sensor.getName(false);
                    }
                    // Adding it to the sensor list
                    mSensors.Add(checkBox);
                    // Grouping depends on the event group type. For SHEV, only DM/DMX/IDM and
                    // CM/SM modules get a sub box, and sensors from other modules stay in mSensors
                    // without being placed in any box. TIME and NONE create no sub boxes at all.
                    switch (type)
                    {
                        // SHEV cases
                        case EventGroupController.Type.SHEV:
                            // Grouping by custom orer, to get a grouped ui on the shev option page
                            if (sensor.module.type == StandardModuleModel.ModuleType.DM || sensor.module.type == StandardModuleModel.ModuleType.DMX || sensor.module.type == StandardModuleModel.ModuleType.IDM)
                            {
                                if (!groupBoxes.ContainsKey("DriveLineFailure"))
                                {
                                    groupBoxes.Add("DriveLineFailure", AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "DriveLineFailure"));
                                    flowLayoutGroupBox.Controls.Add(groupBoxes["DriveLineFailure"]);
                                }
                                groupBoxes["DriveLineFailure"].addControl(checkBox);
                            }
                            else if (sensor.module.type == StandardModuleModel.ModuleType.CM || sensor.module.type == StandardModuleModel.ModuleType.SM)
                            {
                                if (!groupBoxes.ContainsKey("Sensors"))
                                {
                                    groupBoxes.Add("Sensors", AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "Sensors"));
                                    flowLayoutGroupBox.Controls.Add(groupBoxes["Sensors"]);
                                }
                                groupBoxes["Sensors"].addControl(checkBox);
                            }
                            break;
                        // Vent case
                        case EventGroupController.Type.VENT:
                            // Grouping by custom orer, to get a grouped ui on the vent option page
                            if (sensor.module.type == StandardModuleModel.ModuleType.IMK)
                            {
                                if (!groupBoxes.ContainsKey("IMKSwitches"))
                                {
                                    groupBoxes.Add("IMKSwitches", AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "IMKSwitches"));
                                    flowLayoutGroupBox.Controls.Add(groupBoxes["IMKSwitches"]);
                                }
                                groupBoxes["IMKSwitches"].addControl(checkBox);
                            }
                            else
                            {
                                if (!groupBoxes.ContainsKey("Sensors"))
                                {
                                    groupBoxes.Add("Sensors", AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "Sensors"));
                                    flowLayoutGroupBox.Controls.Add(groupBoxes["Sensors"]);
                                }
                                groupBoxes["Sensors"].addControl(checkBox);
                            }

                            break;
                        case EventGroupController.Type.WEATHER:
                            // Grouping by module id and type
                            if (!groupBoxes.ContainsKey(sensor.module.type.ToString() + sensor.module.id))
                            {
                                groupBoxes.Add(sensor.module.type.ToString() + sensor.module.id, AuUiElementFactory.getNewAuCheckBoxGroupBox(3, sensor.module.name + sensor.module.id));
                                flowLayoutGroupBox.Controls.Add(groupBoxes[sensor.module.type.ToString() + sensor.module.id]);
                            }
                            groupBoxes[sensor.module.type.ToString() + sensor.module.id].addControl(checkBox);
                            break;
                    }
                }
            }
            else
            {
                // set empty flowLayout default size
                setFlowLayoutPanelDefaultSize(flowLayoutGroupBox);
            }
        }
        /// <summary>
        /// Adds standart options, so all commonly standard options for shev group are only be used and added.
        /// Should be called after all sensors are added.
        /// SHEV only
        /// </summary>
        public void addShevOptions()
        {
            // 5 = shev event group model priority start
            addOptionsPanel(5);
            // addOptionsPanel must run first, because addOption ignores every call while
            // mOptionsflowWrapper is null.
            addOption(Options.GROUPBOX_CONDITIONS);
            addOption(Options.GROUPBOX_ACTIVATE_SHEV);
            addOption(Options.GROUPBOX_RESET_SHEV);
            addOption(Options.GROUPBOX_RESET_SHEV);

            addDescription();
        }
        /// <summary>
        /// Adds standart options, so all commonly standard options for vent group are only be used and added.
        /// Should be called after all sensors are added.
        /// VENT only
        /// </summary>
        public void addVentOptions(bool containsIdmKnx, bool containsTipTronic)
        {
            //9 = follow me rm event group model priority start
            addOptionsPanel(9);
            // IDM/KNX and TipTronic groups are only shown when the caller reports such modules.
            addOption(Options.GROUPBOX_CLOSING_SEQUENCE_OPTIONS);
            if (containsIdmKnx)
            {
                addOption(Options.GROUPBOX_IDM_KNX_OPTIONS);
            }
            if (containsTipTronic)
            {
                addOption(Options.GROUPBOX_TIPTRONIC_OPTIONS);
            }
            addDescription();
        }
        /// <summary>
        /// Adds standart options, so all commonly standard options for weather group are only be used and added.
        /// Should be called after all sensors are added.
        /// WEATHER only
        /// </summary>
        public void addWeatherOptions(bool containsIdm)
        {
            //9 = Weather rm event group model priority start
            addOptionsPanel(9);
            if (containsIdm)
            {
                addOption(Options.GROUPBOX_IDM_WEATHER_OPTIONS);
            }
            addDescription();
        }
        /// <summary>
        /// Checks if a specific actor is included in the UI.
        /// Event group controller can check this after happened action for example.
        /// Otherwise the ui does not know that something changed!
        /// </summary>
        /// <param name="actor"></param>
        /// <returns>True if the actor is present</returns>
        public bool checkActor(IAuSensorActor actor)
        {
            // Actors are scanned in creation order and the loop stops at the first control that
            // became checked.
            foreach (Control control in actors)
            {
                if (checkControlWhenEquals(control, actor))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks if a control should be checked CheckBox/RadioButton.
        /// Should be used to compare control controlValueContex with sensor actor.
        /// There are two reasons. But just not to overcharge the list of all events this will not be typed directly!
        /// 1. Device disconnection event
        /// 2. Group file loading event
        /// </summary>
        /// <param name="control"></param>
        /// <param name="sensor"></param>
        /// <returns>If the check was performed</returns>
        public bool checkControlWhenEquals(Control control, IAuSensorActor sensor)
        {
            bool retVal = false;
            IAuSensorActor controlContext = getControlValueContext(control) as IAuSensorActor;
            // This only ever checks a control and never unchecks one. It returns true only when
            // the state actually changed from unchecked to checked, so a control that is already
            // checked gives false and checkActor or checkSensor keep scanning.
            if (controlContext != null && sensor.equals(controlContext))
            {
                if (control is System.Windows.Forms.CheckBox && !((System.Windows.Forms.CheckBox)control).Checked)
                {
                    ((System.Windows.Forms.CheckBox)control).Checked = true;
                    retVal = true;
                }
                else if (control is System.Windows.Forms.RadioButton && !((System.Windows.Forms.RadioButton)control).Checked)
                {
                    ((System.Windows.Forms.RadioButton)control).Checked = true;
                    retVal = true;
                }
                return retVal;
            }
            return retVal;
        }
        /// <summary>
        /// Checks if a specific sensor is included in the UI.
        /// Event group controller can check this after happened action for example.
        /// Otherwise the ui does not know that something changed!
        /// </summary>
        /// <param name="sensor"></param>
        /// <returns></returns>
        public bool checkSensor(IAuSensorActor sensor)
        {
            foreach (Control control in sensors)
            {
                if (checkControlWhenEquals(control, sensor))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Gets the returned value of control ValueContext
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public object getControlValueContext(Control control)
        {
            // The first matching branch wins, so the custom control types are tested ahead of the
            // framework types they may derive from. Unknown controls yield null, which
            // checkControlWhenEquals treats as no match.
            if (control is AuSensorActorRadioButton)
            {
                return ((AuSensorActorRadioButton)control).sensorActor;
            }
            else if (control is AuCheckBox)
            {
                return ((AuCheckBox)control).sensorActor;
            }
            else if (control is AuComboBox)
            {
                return ((AuComboBox)control).selectedItem;
            }
            else if (control is AuNumericInput)
            {
                return ((AuNumericInput)control).value;
            }
            else if (control is CheckBox)
            {
                return ((CheckBox)control).Checked;
            }
            else if (control is AuIdRadioButton)
            {
                return ((AuIdRadioButton)control).id;
            }
            else if (control is RadioButton)
            {
                return ((RadioButton)control).Checked;
            }
            else if (control is TextBox)
            {
                return ((TextBox)control).Text;
            }
            else if (control is ComboBox)
            {
                return ((ComboBox)control).SelectedItem;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Sets an for an specified optionType a specific value.
        /// Used for setting informations in ui
        /// </summary>
        /// <param name="option"></param>
        /// <param name="value"></param>
        public void setOption(Options option, object value)
        {
            if (mOptionControls.ContainsKey(option))
            {
                Control control = mOptionControls[option];
                // A value whose runtime type does not match the control is ignored without error,
                // and so is an option that was never added. An AuComboBox accepts any value, but a
                // plain ComboBox only takes an EventGroupModel.Vent.
                if (value is bool && control is CheckBox)
                {
                    ((CheckBox)control).Checked = (bool)value;
                }
                else if (control is AuComboBox)
                {
                    ((AuComboBox)control).selectedItem = value;
                }
                else if (value is decimal && control is AuNumericInput)
                {
                    ((AuNumericInput)control).value = (decimal)value;
                }
                else if (value is bool && control is RadioButton)
                {
                    ((RadioButton)control).Checked = (bool)value;
                }
                else if (value is string && control is TextBox)
                {
                    ((TextBox)control).Text = (string)value;
                }
                else if (value is string && control is Label)
                {
                    ((Label)control).Text = (string)value;
                }
                else if (value is EventGroupModel.Vent && control is ComboBox)
                {
                    ((ComboBox)control).SelectedItem = value;
                }

            }
        }
        /// <summary>
        /// Adds specific options for a time event group
        /// </summary>
        /// <param name="action"></param>
        internal void addActionPickerPanel(EventGroupModel.Time.TIME_ACTION action)
        {
            AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox("_ACTION", "");
            FlowLayoutPanel flowLayoutGroupBox = AuUiElementFactory.getNewFlowLayout(FlowDirection.TopDown, X_COORD_GROUPBOX, Y_COORD_GROUPBOX);
            newGroupBox.Controls.Add(flowLayoutGroupBox);
            // Creating ui options
            flowLayoutGroupBox.Controls.Add(getTimeActionGroupBox(AuUiElementFactory.getNewAuCheckBoxGroupBox(1, "_TIME_ACTION"), action));
            mFlowLayout.Controls.Add(newGroupBox);
        }
        /// <summary>
        /// Adds specific options for a time event group
        /// </summary>
        /// <param name="affectedDays"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        internal void addDayTimePickerPanel(List<DayOfWeek> affectedDays, decimal hour, decimal minute)
        {
            AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox("_CRITERIA", "");
            FlowLayoutPanel flowLayoutGroupBox = AuUiElementFactory.getNewFlowLayout(FlowDirection.TopDown, X_COORD_GROUPBOX, Y_COORD_GROUPBOX);
            newGroupBox.Controls.Add(flowLayoutGroupBox);
            // Creating ui options
            flowLayoutGroupBox.Controls.Add(getTimePickerGroupBox(AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_MOMENT"), hour, minute));
            flowLayoutGroupBox.Controls.Add(getWeekdaysGroupBox(AuUiElementFactory.getNewAuCheckBoxGroupBox(3, "_WEEKDAYS"), affectedDays));
            mFlowLayout.Controls.Add(newGroupBox);
        }
        internal void addDescription()
        {
            // Idempotent: every add*Options method calls this, but only one description box is
            // ever created.
            if (!mOptionControls.ContainsKey(Options.TEXT_DESCRIPTION))
            {
                AuGroupBox newGroupBox = AuUiElementFactory.getNewAuGroupBox("_DESCRIPTION", "");
                // Creating ui options
                TextBox descriptionBox = AuUiElementFactory.getNewTextBox("descriptionBox", X_COORD_GROUPBOX, Y_COORD_GROUPBOX, 50);
                newGroupBox.Controls.Add(descriptionBox);
                mOptionControls.Add(Options.TEXT_DESCRIPTION, descriptionBox);
                mFlowLayout.Controls.Add(newGroupBox);
            }
        }
        /// <summary>
        /// Used to monitor changes
        /// </summary>
        /// <param name="handler"></param>
        internal void addMonitoringEventHandler(EventHandler handler)
        {
            if (handler != null)
            {
                // Only controls registered at the time of the call get the handler, so call this
                // after every add* method. Each further call subscribes again, and the handler
                // then runs once per subscription. Labels, buttons and group boxes are skipped.
                foreach (KeyValuePair<Options, Control> option in optionControls)
                {
                    if (option.Value is CheckBox)
                    {
                        ((CheckBox)option.Value).CheckedChanged += handler;
                    }
                    else if (option.Value is AuComboBox)
                    {
                        ((AuComboBox)option.Value).addMonitoringHandler(handler);
                    }
                    else if (option.Value is AuNumericInput)
                    {
                        ((AuNumericInput)option.Value).addEventHandler(handler);
                    }
                    else if (option.Value is RadioButton)
                    {
                        ((RadioButton)option.Value).CheckedChanged += handler;
                    }
                    else if (option.Value is TextBox)
                    {
                        ((TextBox)option.Value).TextChanged += handler;
                    }
                    else if (option.Value is ComboBox)
                    {
                        ((ComboBox)option.Value).SelectedIndexChanged += handler;
                    }
                }
                foreach (Control control in sensors)
                {
                    if (control is AuSensorActorRadioButton)
                    {
                        ((AuSensorActorRadioButton)control).addMonitoringHandler(handler);
                    }
                    else if (control is AuCheckBox)
                    {
                        ((AuCheckBox)control).addMonitoringHandler(handler);
                    }
                }
                foreach (Control control in actors)
                {
                    if (control is AuSensorActorRadioButton)
                    {
                        ((AuSensorActorRadioButton)control).addMonitoringHandler(handler);
                    }
                    else if (control is AuCheckBox)
                    {
                        ((AuCheckBox)control).addMonitoringHandler(handler);
                    }
                }
            }
        }
        internal FlowLayoutPanel getNewCanFlow()
        {
            // Each call appends one top-down column to the horizontal row. Pass the result as
            // canFlow to addSensors/addActors to stack groups in that column.
            FlowLayoutPanel canFlow = new FlowLayoutPanel();
            canFlow.FlowDirection = FlowDirection.TopDown;
            canFlow.AutoSize = true;
            mHorizontalFlowLayout.Controls.Add(canFlow);
            return canFlow;
        }
        /// <summary>
        /// Used to set the mouse handler for the rename button since not every event view has an rename button
        /// </summary>
        /// <param name="mouseEventHandler"></param>
        internal void setRenameButtonHandler(MouseEventHandler mouseEventHandler)
        {
            // No-op for views without a rename button, such as TIME groups.
            if (mOptionControls.ContainsKey(Options.BUTTON_RENAME_GROUP))
            {
                ((Button)mOptionControls[Options.BUTTON_RENAME_GROUP]).MouseClick += mouseEventHandler;
            }
        }
        private void addNewButton(IAuAutoOrganizing control, string name, Options optionsType, MouseEventHandler mouseEventHandler)
        {
            // Text is translated for display, while Name keeps the untranslated key.
            if (!mOptionControls.ContainsKey(optionsType))
            {
                AuButton button = new AuButton();
                button.Text = ManagerLayer.Languages.getString(name);
                button.Name = name;
                button.MouseClick += mouseEventHandler;
                mOptionControls.Add(optionsType, button);
                control.addControl(button);
            }
        }
        private void checkCheckBox(Options optionsType, bool isChecked)
        {
            // Does nothing when the option is missing; the key must map to a CheckBox.
            if (mOptionControls.ContainsKey(optionsType))
            {
                ((CheckBox)mOptionControls[optionsType]).Checked = isChecked;
            }
        }
        private FlowLayoutPanel getCommandoPanel(EventGroupModel.Time.TIME_ACTION action)
        {
            AuFlowLayoutPanel commandos = new AuFlowLayoutPanel(3, 420);
            commandos.AutoSize = true;
            // All three radio buttons sit in one container, so Windows Forms keeps them mutually
            // exclusive. If action matches none of them, none starts checked.
            tryToAdd(Options.RADIO_BUTTON_TIME_ACTION_OPEN, AuUiElementFactory.addNewRadioButton(commandos, "_OPEN", null, action == EventGroupModel.Time.TIME_ACTION.OPEN));
            tryToAdd(Options.RADIO_BUTTON_TIME_ACTION_CLOSE, AuUiElementFactory.addNewRadioButton(commandos, "_CLOSE", null, action == EventGroupModel.Time.TIME_ACTION.CLOSE));
            tryToAdd(Options.RADIO_BUTTON_TIME_ACTION_RESET, AuUiElementFactory.addNewRadioButton(commandos, "_PRIO_RESET", null, action == EventGroupModel.Time.TIME_ACTION.PRIO_RESET));
            return commandos;
        }
        private Control getTimeActionGroupBox(AuCheckBoxGroupBox newGroupBox, EventGroupModel.Time.TIME_ACTION action)
        {
            ComboBox actorSelection = new ComboBox();
            // DropDownList forbids typed text, so SelectedItem is either one of the listed models
            // or null.
            actorSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            // The list is filled once from the VENT event groups that exist at build time. Groups
            // created later do not appear until the view is rebuilt.
            actorSelection.Items.AddRange(ManagerLayer.EventGroupManager.getInstance().getAllEventGroupModelsByType(JALBETIA.ManagerLayer.Controllers.EventGroups.EventGroupController.Type.VENT).ToArray());
            actorSelection.Name = "TimedGroupSelector";
            newGroupBox.addControl(actorSelection);
            tryToAdd(Options.COMBOBOX_TIME_ACTION_PICKER, actorSelection);
            newGroupBox.addControl(getCommandoPanel(action));
            return newGroupBox;
        }
        private Control getTimePickerGroupBox(AuCheckBoxGroupBox newGroupBox, decimal hour, decimal minute)
        {
            // 23 and 59 bound the hour and minute pickers.
            tryToAdd(Options.NUMBER_TIME_HOUR, AuUiElementFactory.addNewAuNumericPanel(newGroupBox, "_HOUR", 23, 0, 0, "", null, hour));
            tryToAdd(Options.NUMBER_TIME_MINUTE, AuUiElementFactory.addNewAuNumericPanel(newGroupBox, "_MINUTE", 59, 0, 0, "", null, minute));
            return newGroupBox;
        }
        private Control getWeekdaysGroupBox(AuCheckBoxGroupBox newGroupBox, List<DayOfWeek> affectedDays)
        {
            // A null day list is treated as no days selected.
            if (affectedDays == null)
            {
                affectedDays = new List<DayOfWeek>();
            }
            tryToAdd(Options.CHECKBOX_TIME_MONDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_MONDAY", null, affectedDays.Contains(DayOfWeek.Monday)));
            tryToAdd(Options.CHECKBOX_TIME_TUESDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_TUESDAY", null, affectedDays.Contains(DayOfWeek.Tuesday)));
            tryToAdd(Options.CHECKBOX_TIME_WENDESDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_WEDNESDAY", null, affectedDays.Contains(DayOfWeek.Wednesday)));
            tryToAdd(Options.CHECKBOX_TIME_THURSTDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_THURSDAY", null, affectedDays.Contains(DayOfWeek.Thursday)));
            tryToAdd(Options.CHECKBOX_TIME_FRIDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_FRIDAY", null, affectedDays.Contains(DayOfWeek.Friday)));
            tryToAdd(Options.CHECKBOX_TIME_SATURDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_SATURDAY", null, affectedDays.Contains(DayOfWeek.Saturday)));
            tryToAdd(Options.CHECKBOX_TIME_SUNDAY, AuUiElementFactory.addNewCheckBox(newGroupBox, "_SUNDAY", null, affectedDays.Contains(DayOfWeek.Sunday)));
            // Both preset buttons share onPresetClick, which tells them apart by comparing sender
            // with the registered buttons.
            addNewButton(newGroupBox, "_WORKDAYS", Options.BUTTON_TIME_WEEKDAYS, onPresetClick);
            addNewButton(newGroupBox, "_WEEKEND", Options.BUTTON_TIME_WEEKEND, onPresetClick);
            return newGroupBox;
        }
        /// <summary>
        /// Setting Checked from code raises CheckedChanged, so these option handlers cascade. For
        /// example, unchecking "can activate" sets the invert box to false, which runs
        /// onDirectionEmgOpenInvertedChanged. It then sets "can reset" to true, which runs
        /// onCanResetShevChanged. Assigning the value a box already has raises no event and ends
        /// the chain.
        /// </summary>
        private void onCanActivateShevChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox checkBox = sender as System.Windows.Forms.CheckBox;
            if (checkBox != null)
            {
                // Checking for emg invert containment to set it an disabled or enabled
                if (mOptionControls.ContainsKey(Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED))
                {
                    CheckBox directinInvChkBx = mOptionControls[Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED] as CheckBox;
                    // Unchecks the option checkbox
                    if (directinInvChkBx != null && checkBox.Checked == false)
                    {
                        directinInvChkBx.Checked = false;
                    }
                    directinInvChkBx.Enabled = checkBox.Checked;
                }
                // Checking if can reset is also checked or disabled canreset box
                // To set shev module to initial state
                if (mOptionControls.ContainsKey(Options.CHECKBOX_CAN_RESET_SHEV))
                {
                    CheckBox canResetChkbx = mOptionControls[Options.CHECKBOX_CAN_RESET_SHEV] as CheckBox;
                    if (canResetChkbx != null && checkBox.Checked == false)
                    {
                        // Together with onCanResetShevChanged this keeps at least one of "can
                        // activate" and "can reset" checked: clearing either one re-checks the
                        // other.
                        canResetChkbx.Checked = true;
                    }
                }
            }
        }
        private void onCanCloseChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox canClose = sender as System.Windows.Forms.CheckBox;
            if (canClose != null && canClose.Checked == false)
            {
                if (mOptionControls.ContainsKey(Options.CHECKBOX_CAN_OPEN_VENT_GROUP))
                {
                    CheckBox canOpenVentGroup = mOptionControls[Options.CHECKBOX_CAN_OPEN_VENT_GROUP] as CheckBox;
                    if (canOpenVentGroup != null)
                    {
                        // Clearing "can close" re-checks "can open", and onCanOpenChanged does the
                        // reverse, so a vent group always keeps at least one of the two
                        // directions.
                        canOpenVentGroup.Checked = true;
                    }
                }
            }
        }
        private void onCanOpenChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox canOpen = sender as System.Windows.Forms.CheckBox;
            if (canOpen != null && canOpen.Checked == false)
            {
                if (mOptionControls.ContainsKey(Options.CHECKBOX_CAN_CLOSE_VENT_GROUP))
                {
                    CheckBox canClose = mOptionControls[Options.CHECKBOX_CAN_CLOSE_VENT_GROUP] as CheckBox;
                    if (canClose != null)
                    {
                        canClose.Checked = true;
                    }
                }
            }
        }
        private void onCanResetShevChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox checkBox = sender as System.Windows.Forms.CheckBox;
            if (checkBox != null)
            {
                // Checking if emg inverse is too enabled
                // because then the window must be closed to reset. Only closebox should be checked and disabled
                if (mOptionControls.ContainsKey(Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET) && mOptionControls.ContainsKey(Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED))
                {
                    CheckBox directinInvChkBx = mOptionControls[Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED] as CheckBox;
                    CheckBox closeWindChkBx = mOptionControls[Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET] as CheckBox;
                    if (closeWindChkBx != null && directinInvChkBx != null)
                    {
                        // Close-windows follows both boxes. With reset and invert both off it is
                        // cleared and locked. With reset on and invert off it becomes editable.
                        // With invert on it is left as onDirectionEmgOpenInvertedChanged set it,
                        // checked and locked.
                        if (checkBox.Checked == false && directinInvChkBx.Checked == false)
                        {
                            closeWindChkBx.Checked = false;
                            closeWindChkBx.Enabled = false;
                        }
                        else if (checkBox.Checked == true && directinInvChkBx.Checked == false)
                        {
                            closeWindChkBx.Enabled = true;
                        }
                    }
                }
                // Cant activate shev checbox has to be checked if user wants to uncheck canreset
                // Otherwise the shev can not be in a valid state
                if (mOptionControls.ContainsKey(Options.CHECKBOX_CAN_ACTIVATE_SHEV))
                {
                    CheckBox canActChkbx = mOptionControls[Options.CHECKBOX_CAN_ACTIVATE_SHEV] as CheckBox;
                    if (canActChkbx != null && checkBox.Checked == false)
                    {
                        // Mirror of onCanActivateShevChanged: clearing "can reset" forces "can
                        // activate" on, so both can never be off at once.
                        canActChkbx.Checked = true;
                    }
                }
            }
        }
        private void onDirectionEmgOpenInvertedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox checkBox = sender as System.Windows.Forms.CheckBox;
            if (checkBox != null && mOptionControls.ContainsKey(Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET))
            {
                CheckBox closeWindChkBx = mOptionControls[Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET] as CheckBox;
                if (closeWindChkBx != null)
                {
                    // An inverted emergency open forces close-windows on and locks it. When invert
                    // is cleared, the box becomes editable only if "can reset" is checked.
                    if (checkBox.Checked)
                    {
                        closeWindChkBx.Checked = true;
                        closeWindChkBx.Enabled = false;
                    }
                    // If emg invert is not checked it could be that the 
                    // can reset shev is enabled
                    else
                    {
                        // if shev reset is checked so the use can decide if the
                        // windows close or not
                        if (mOptionControls.ContainsKey(Options.CHECKBOX_CAN_RESET_SHEV))
                        {
                            CheckBox canResetChkbx = mOptionControls[Options.CHECKBOX_CAN_RESET_SHEV] as CheckBox;
                            if (canResetChkbx != null)
                            {
                                closeWindChkBx.Enabled = canResetChkbx.Checked;
                            }
                        }
                    }
                }
            }
        }
        private void onPresetClick(object sender, MouseEventArgs e)
        {
            // Both keys exist whenever this runs, because the handler is attached only by
            // addNewButton, which registers the button first. Weekdays means Monday–Friday and
            // weekend means Saturday–Sunday; each preset clears the other days.
            if (sender == mOptionControls[Options.BUTTON_TIME_WEEKDAYS])
            {
                checkCheckBox(Options.CHECKBOX_TIME_MONDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_TUESDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_WENDESDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_THURSTDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_FRIDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_SATURDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_SUNDAY, false);
            }
            else if (sender == mOptionControls[Options.BUTTON_TIME_WEEKEND])
            {
                checkCheckBox(Options.CHECKBOX_TIME_MONDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_TUESDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_WENDESDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_THURSTDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_FRIDAY, false);
                checkCheckBox(Options.CHECKBOX_TIME_SATURDAY, true);
                checkCheckBox(Options.CHECKBOX_TIME_SUNDAY, true);
            }
        }

        private void setFlowLayoutPanelDefaultSize(System.Windows.Forms.FlowLayoutPanel flowLayoutPanel)
        {
            // set empty flowLayout default size
            flowLayoutPanel.AutoSize = true;
            flowLayoutPanel.Width = 430;
            flowLayoutPanel.Height = 0;
        }
        /// <summary>
        /// First registration wins: an option key that is already taken keeps its old control and
        /// the new one is not tracked, so setOption, addMonitoringEventHandler and the check
        /// handlers never see it. Returns true only when the control was newly registered.
        /// </summary>
        private bool tryToAdd(Options optionType, Control control)
        {
            if (!mOptionControls.ContainsKey(optionType))
            {
                mOptionControls.Add(optionType, control);
                return true;
            }
            return false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the context menu created in InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mModulContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.mModulContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mModulContextMenu
            // 
            this.mModulContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mContextMenuItem});
            this.mModulContextMenu.Name = "mModulContextMenu";
            this.mModulContextMenu.Size = new System.Drawing.Size(187, 26);
            // 
            // mContextMenuItem
            // 
            this.mContextMenuItem.Name = "mContextMenuItem";
            this.mContextMenuItem.Size = new System.Drawing.Size(186, 22);
            this.mContextMenuItem.Text = "restore original name";
            // 
            // mFlowLayout
            // 
            this.mFlowLayout.AutoSize = true;
            this.mFlowLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mFlowLayout.Location = new System.Drawing.Point(0, 48);
            this.mFlowLayout.Margin = new System.Windows.Forms.Padding(0);
            this.mFlowLayout.Name = "mFlowLayout";
            this.mFlowLayout.Size = new System.Drawing.Size(490, 1050);
            this.mFlowLayout.TabIndex = 50;
            // 
            // EventGroupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mFlowLayout);
            this.DoubleBuffered = true;
            this.Name = "EventGroupView";
            this.Size = new System.Drawing.Size(490, 1098);
            this.mModulContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
