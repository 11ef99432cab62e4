/*
 * Binds one event-group model to a view built from the sensors and actors of a list of CAN ids,
 * and copies edits made in that view back into the model. changeModel disposes any old view, then
 * builds a new one through createView. loadValues drops model entries the view cannot show and
 * pushes the model's option values into the controls; only after that is monitoringEventHandler
 * attached. Each control event is matched against the sensor, actor and option controls and routed
 * to changeSensor, changeActor or setOptionValue. setOptionValue handles name and description
 * itself and passes every other option to a setter chosen by the model's type. Time groups also
 * rename themselves through the stored rename handler and the view.
 */
using JALBETIA.ManagerLayer.Models.Actors;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;
using JALBETIA.PresentationLayer.Views.EventGroups;
using JALBETIA.Resources.Languages;
using JALBETIALIB.Konfig;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.ManagerLayer.Controllers.EventGroups
{
    /// <summary>
    /// Holds at most one model and one view at a time, and both are replaced together by
    /// changeModel; view stays null until changeModel has been called once.
    /// </summary>
    public class EventGroupController
    {
        /// <summary>
        /// The model's type picks which sensors and actors are asked for per CAN id, which extra
        /// option panels the view gets, and which typed setter receives edits. ALL and NONE have no
        /// branch in the switches below, so such a model only gets its name and description
        /// options.
        /// </summary>
        public enum Type
        {
            ALL, SHEV, VENT, WEATHER, TIME, NONE
        }

        /// <summary>
        /// Rebuilt on every changeModel, and the previous instance is disposed first, so any
        /// reference callers kept to the old view is no longer usable afterwards.
        /// </summary>
        protected EventGroupView mView;
        /// <summary>
        /// The constructor stores the caller's list itself, so later changes to that list are seen
        /// here. List order sets the order of the CAN flows in the view, and the first entry
        /// becomes a time group's canId.
        /// </summary>
        private List<byte> mCanIds;
        private EventGroupModel mModel;
        /// <summary>
        /// Null until setRenameButtonHandler is called. It is handed to each non-TIME view when
        /// that view is created, and time renames call it directly with the new name as sender.
        /// </summary>
        private MouseEventHandler renameButtonHandler = null;


        public EventGroupController(List<byte> canId)
        {
            // The list is not copied, and a null list would fail at the first foreach in
            // createView.
            mCanIds = canId;
        }

        public List<byte> canIds
        {
            get { return mCanIds; }
        }

        public EventGroupView view
        {
            get { return mView; }
        }

        /// <summary>
        /// The order of these steps matters. createView reads mModel, so the model must be assigned
        /// first. loadValues needs the new mView. Attaching the handler last means any change
        /// events raised while initial values are written into the controls are not written back
        /// into the model.
        /// </summary>
        public void changeModel(EventGroupModel model)
        {
            if (mView != null)
            {
                mView.Dispose();
            }
            mModel = model;
            mView = this.createView();
            this.loadValues();
            this.mView.addMonitoringEventHandler(monitoringEventHandler);
        }

        /// <summary>
        /// Does nothing while no model is loaded. Otherwise it updates the model name and mirrors
        /// it into the view's name text field. mView is not checked here because changeModel always
        /// sets both fields together.
        /// </summary>
        internal void setEventGoupName(string newName)
        {
            if(mModel != null)
            {
                mModel.name = newName;
                mView.setOption(EventGroupView.Options.TEXT_EVENT_GROUP_NAME, mModel.name);
            }
        }

        /// <summary>
        /// Only views created after this call receive the handler, so it should be set before
        /// changeModel to reach the rename button. Time-group renames read the field directly at
        /// the moment they run.
        /// </summary>
        internal void setRenameButtonHandler(MouseEventHandler mouseEventHandler)
        {
            renameButtonHandler = mouseEventHandler;
        }

        /// <summary>
        /// Scans every CAN id's list and returns true on the first actor of the requested type. An
        /// empty dictionary, or one holding only empty lists, gives false.
        /// </summary>
        private static bool listContains(Dictionary<byte, List<IAuSensorActor>> availableActors, AuSensorActorType type)
        {
            foreach (KeyValuePair<byte, List<IAuSensorActor>> pair in availableActors)
            {
                foreach (IAuSensorActor item in pair.Value)
                {
                    if (item.getSensorActorType() == type)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Casts every entry to AuActor, so each item must be an AuActor or the cast throws
        /// InvalidCastException. The first item whose module is an IntelligentDriveModule returns
        /// true.
        /// </summary>
        private static bool listContainsIdm(Dictionary<byte, List<IAuSensorActor>> availableActors)
        {
            foreach (KeyValuePair<byte, List<IAuSensorActor>> pair in availableActors)
            {
                foreach (IAuSensorActor item in pair.Value)
                {
                    if (((AuActor)item).module is IntelligentDriveModule)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The KNX type check comes first, so with the short-circuit || a KNX item returns true
        /// without being cast. Every other item is cast to AuActor and tested for an
        /// IntelligentDriveModule.
        /// </summary>
        private static bool listContainsIdmknx(Dictionary<byte, List<IAuSensorActor>> availableActors)
        {
            foreach (KeyValuePair<byte, List<IAuSensorActor>> pair in availableActors)
            {
                foreach (IAuSensorActor item in pair.Value)
                {
                    if (item.getSensorActorType() == AuSensorActorType.KNX || ((AuActor)item).module is IntelligentDriveModule)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the checkbox state after the click: checked adds the actor to the model, unchecked
        /// removes it. The add does not check for an existing entry. Controls that are not
        /// CheckBoxes are ignored.
        /// </summary>
        private void changeActor(Control actor, IAuSensorActor value)
        {
            CheckBox checkBox = actor as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Checked)
                {
                    mModel.actors.Add(value);
                }
                else
                {
                    mModel.removeActor(value);
                }

                // Unlike changeSensor, every actor AuCheckBox is asked to rename, not just the one
                // that changed.
                foreach (Control control in mView.actors)
                {
                    AuCheckBox test = control as AuCheckBox;
                    if(test != null)
                    {
                        test.rename();
                    }
                }
            }
        }

        /// <summary>
        /// Same add-or-remove rule as changeActor, applied to the model's sensors, but only the
        /// clicked checkbox is renamed afterwards.
        /// </summary>
        private void changeSensor(Control sensor, IAuSensorActor value)
        {
            CheckBox checkBox = sensor as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.Checked)
                {
                    mModel.sensors.Add(value);
                }
                else
                {
                    mModel.removeSensor(value);
                }
                AuCheckBox test = sensor as AuCheckBox;
                if(test != null)
                {
                    test.rename();
                }
            }
        }

        /// <summary>
        /// For each CAN id, creates a flow panel and gathers the sensors and actors the module
        /// manager reports for the model's type under that id. For example, ids {3, 5} on a VENT
        /// model give two flows, each with its own sensor and actor group boxes. The type-specific
        /// panels are then chosen from the actors gathered across all ids. The rename handler is
        /// wired only for non-TIME groups.
        /// </summary>
        private EventGroupView createView()
        {
            EventGroupView tmpView = new EventGroupView(mModel.type);
            Dictionary<byte, List<IAuSensorActor>> affectedSensors = new Dictionary<byte, List<IAuSensorActor>>();
            Dictionary<byte, List<IAuSensorActor>> affectedActors = new Dictionary<byte, List<IAuSensorActor>>();

            foreach (byte canId in mCanIds)
            {
                FlowLayoutPanel canFlow = tmpView.getNewCanFlow();
                // Takes the first module reported for this CAN id, so each id must have at least
                // one module or the indexer throws.
                string moduleName = ModuleManager.getInstance().getModules(canId)[0].name;

                // Dictionary.Add throws ArgumentException if the same CAN id appears twice in
                // mCanIds.
                affectedSensors.Add(canId, new List<IAuSensorActor>());
                affectedActors.Add(canId, new List<IAuSensorActor>());

                affectedSensors[canId].AddRange(ModuleManager.getInstance().getAllSensorsForType(canId, mModel.type));
                affectedActors[canId].AddRange(ModuleManager.getInstance().getAllActorsForType(canId, mModel.type));

                // TIME groups show no sensor or actor boxes, yet the lists are still gathered for
                // each id.
                if (mModel.type != Type.TIME)
                {
                    tmpView.addSensors(EventGroupView.Options.GROUPBOX_SENSORS, affectedSensors[canId], @"_SENSORS", moduleName, mModel.type, canFlow);
                    tmpView.addActors(EventGroupView.Options.GROUPBOX_ACTORS, affectedActors[canId], @"_ACTORS", moduleName, canFlow);
                }
            }
            switch (mModel.type)
            {
                case Type.SHEV:
                    tmpView.addShevOptions();
                    break;
                case Type.VENT:
                    // The first flag is true when any gathered actor is KNX or sits on an
                    // IntelligentDriveModule. The second is true when any actor is a
                    // TIPTRONIC_ELEMENT.
                    tmpView.addVentOptions(listContainsIdmknx(affectedActors),listContains(affectedActors, AuSensorActorType.TIPTRONIC_ELEMENT));
                    break;
                case Type.WEATHER:
                    tmpView.addWeatherOptions(listContainsIdm(affectedActors));
                    break;
                case Type.TIME:
                    // A model whose type is TIME must be an EventGroupModel.Time, otherwise these
                    // casts throw InvalidCastException.
                    tmpView.addDayTimePickerPanel(((EventGroupModel.Time)mModel).affectedDays, ((EventGroupModel.Time)mModel).hour, ((EventGroupModel.Time)mModel).minute);
                    tmpView.addActionPickerPanel(((EventGroupModel.Time)mModel).action);
                    break;

            }
            if (renameButtonHandler != null && mModel.type != Type.TIME)
            {
                tmpView.setRenameButtonHandler(renameButtonHandler);
            }
            return tmpView;
        }

        /// <summary>
        /// Name and description come first for every type, followed by the type's own options.
        /// loadValues applies the entries in this order.
        /// </summary>
        private List<KeyValuePair<EventGroupView.Options, Object>> getModelOptionValues()
        {
            List<KeyValuePair<EventGroupView.Options, Object>> optionValues = new List<KeyValuePair<EventGroupView.Options, object>>();

            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.TEXT_EVENT_GROUP_NAME, mModel.name));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.TEXT_DESCRIPTION, mModel.description));

            switch (mModel.type)
            {
                case Type.SHEV:
                    optionValues.AddRange(getShevOptions());
                    break;
                case Type.VENT:
                    optionValues.AddRange(getVentOptions());
                    break;
                case Type.WEATHER:
                    optionValues.AddRange(getWeatherOptions());
                    break;
                case Type.TIME:
                    optionValues.AddRange(getTimeOptions());
                    break;
            }
            return optionValues;
        }

        /// <summary>
        /// Returns an empty list when the model is not a SHEV object even though its type says
        /// SHEV, so no SHEV fields are pushed.
        /// </summary>
        private List<KeyValuePair<EventGroupView.Options, Object>> getShevOptions()
        {
            List<KeyValuePair<EventGroupView.Options, Object>> optionValues = new List<KeyValuePair<EventGroupView.Options, object>>();

            EventGroupModel.SHEV shev = mModel as EventGroupModel.SHEV;
            if (shev == null)
            {
                return optionValues;
            }

            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_PRIORITY, shev.priority));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_CAN_ACTIVATE_SHEV, shev.isCanSetAlarm));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED, shev.isDirectionInverted));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_CAN_RESET_SHEV, shev.isCanResetAlarm));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET, shev.isClosedWhenReset));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_CONDITIONS_DELAY, shev.startDelay));

            return optionValues;
        }

        /// <summary>
        /// The single action value becomes three radio booleans. For example, action CLOSE gives
        /// OPEN false, CLOSE true and RESET false. Each weekday becomes one checkbox value from
        /// isDayAffected, and timedGroup is passed as-is, including null.
        /// </summary>
        private List<KeyValuePair<EventGroupView.Options, Object>> getTimeOptions()
        {
            List<KeyValuePair<EventGroupView.Options, Object>> optionValues = new List<KeyValuePair<EventGroupView.Options, object>>();

            EventGroupModel.Time time = mModel as EventGroupModel.Time;
            if (time == null)
            {
                return optionValues;
            }

            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_TIME_HOUR, time.hour));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_TIME_MINUTE, time.minute));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_OPEN, (time.action == EventGroupModel.Time.TIME_ACTION.OPEN)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_CLOSE, (time.action == EventGroupModel.Time.TIME_ACTION.CLOSE)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_MONDAY, time.isDayAffected(DayOfWeek.Monday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_TUESDAY, time.isDayAffected(DayOfWeek.Tuesday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_WENDESDAY, time.isDayAffected(DayOfWeek.Wednesday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_THURSTDAY, time.isDayAffected(DayOfWeek.Thursday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_FRIDAY, time.isDayAffected(DayOfWeek.Friday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_SATURDAY, time.isDayAffected(DayOfWeek.Saturday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIME_SUNDAY, time.isDayAffected(DayOfWeek.Sunday)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_RESET, (time.action == EventGroupModel.Time.TIME_ACTION.PRIO_RESET)));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.COMBOBOX_TIME_ACTION_PICKER, time.timedGroup));

            return optionValues;
        }

        /// <summary>
        /// Returns an empty list for a non-Vent model. The priority, delay, opening/closing and
        /// TipTronic numbers are handed over as the model stores them.
        /// </summary>
        private List<KeyValuePair<EventGroupView.Options, Object>> getVentOptions()
        {
            List<KeyValuePair<EventGroupView.Options, Object>> optionValues = new List<KeyValuePair<EventGroupView.Options, object>>();

            EventGroupModel.Vent vent = mModel as EventGroupModel.Vent;
            if (vent == null)
            {
                return optionValues;
            }

            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_PRIORITY, vent.priority));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_CAN_OPEN_VENT_GROUP, vent.canOpen));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_CAN_CLOSE_VENT_GROUP, vent.canClose));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.CHECKBOX_TIPTRONIC_SILENT_MODE, vent.isTipTronicSilentMode));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_CONDITIONS_DELAY, vent.startDelay));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_OPEN_STREAK, vent.openingStreak));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_OPEN_SPEED, vent.openingSpeed));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_STREAK, vent.closeingStreak));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_SPEED, vent.closeingSpeed));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_TIPTRONIC_STREAK, vent.tipTronicStreak));

            return optionValues;
        }

        /// <summary>
        /// Weather groups expose only priority and the closing streak and speed; there are no
        /// opening values here.
        /// </summary>
        private List<KeyValuePair<EventGroupView.Options, Object>> getWeatherOptions()
        {
            List<KeyValuePair<EventGroupView.Options, Object>> optionValues = new List<KeyValuePair<EventGroupView.Options, object>>();

            EventGroupModel.Weather weather = mModel as EventGroupModel.Weather;
            if (weather == null)
            {
                return optionValues;
            }

            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_PRIORITY, weather.priority));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_STREAK, weather.closeingStreak));
            optionValues.Add(new KeyValuePair<EventGroupView.Options, object>(EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_SPEED, weather.closeingSpeed));

            return optionValues;
        }

        /// <summary>
        /// Permanently removes from the model any sensor or actor the new view cannot find, then
        /// writes every option value into the view. For example, if the model lists sensors A and B
        /// but the view was built with only B, A is removed from the model.
        /// </summary>
        private void loadValues()
        {
            // Missing entries are collected first and removed afterwards, because removing from
            // mModel.sensors inside its own foreach would throw InvalidOperationException.
            List<IAuSensorActor> sensorDontExist = new List<IAuSensorActor>();

            foreach (IAuSensorActor sensor in mModel.sensors)
            {
                if (!mView.checkSensor(sensor))
                {
                    sensorDontExist.Add(sensor);
                }
            }

            foreach (IAuSensorActor item in sensorDontExist)
            {
                mModel.sensors.Remove(item);
            }

            List<IAuSensorActor> actorDontExist = new List<IAuSensorActor>();
            foreach (IAuSensorActor actor in mModel.actors)
            {
                if (!mView.checkActor(actor))
                {
                    actorDontExist.Add(actor);
                }

            }
            foreach (IAuSensorActor item in actorDontExist)
            {
                mModel.actors.Remove(item);
            }

            // Each key/value pair is passed to the view in the order produced by
            // getModelOptionValues.
            foreach (KeyValuePair<EventGroupView.Options, Object> optionValue in getModelOptionValues())
            {
                mView.setOption(optionValue.Key, optionValue.Value);
            }

        }

        /// <summary>
        /// Ignores senders that are not Controls. Sensor controls are searched first, then actor
        /// controls, then option controls, and the first match wins.
        /// </summary>
        private void monitoringEventHandler(object sender, EventArgs e)
        {
            Control setObject = sender as Control;
            if (setObject != null)
            {
                bool found = false;
                foreach (Control control in mView.sensors)
                {
                    if (setObject.Equals(control))
                    {
                        IAuSensorActor value = mView.getControlValueContext(setObject) as IAuSensorActor;
                        if (value != null)
                        {
                            this.changeSensor(setObject, value);
                        }
                        // Set even when the control carries no IAuSensorActor context, so such a
                        // sensor control is never mistaken for an option.
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    foreach (Control control in mView.actors)
                    {
                        if (setObject.Equals(control))
                        {
                            IAuSensorActor value = mView.getControlValueContext(setObject) as IAuSensorActor;
                            if (value != null)
                            {
                                this.changeActor(setObject, value);
                            }
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    // The value comes from the view's context for the matched control, and the
                    // handler returns after the first match.
                    foreach (KeyValuePair<EventGroupView.Options, Control> optinsPair in mView.optionControls)
                    {
                        if (setObject.Equals(optinsPair.Value))
                        {
                            this.setOptionValue(optinsPair.Key, mView.getControlValueContext(optinsPair.Value));
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Name and description are set for every group type. Every other option goes to the setter
        /// for the model's type, and ALL or NONE models drop them. Values of the wrong runtime type
        /// are ignored by the is-checks.
        /// </summary>
        private void setOptionValue(EventGroupView.Options option, object value)
        {
            switch (option)
            {
                case EventGroupView.Options.TEXT_EVENT_GROUP_NAME:
                    if (value is string)
                    {
                        mModel.name = (string)value;
                    }
                    break;
                case EventGroupView.Options.TEXT_DESCRIPTION:
                    if (value is string)
                    {
                        mModel.description = (string)value;
                    }
                    break;
                default:
                    switch (mModel.type)
                    {
                        case Type.SHEV:
                            this.setShevOptionValue(option, value);
                            break;
                        case Type.VENT:
                            this.setVentOptionValue(option, value);
                            break;
                        case Type.WEATHER:
                            this.setWeatherOptionValue(option, value);
                            break;
                        case Type.TIME:
                            this.setTimeOptionValue(option, value);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns at once for a non-SHEV model. Numeric options are stored only when the value is
        /// a decimal and checkbox options only when it is a bool; any other option or value type
        /// leaves the model unchanged.
        /// </summary>
        private void setShevOptionValue(EventGroupView.Options option, object value)
        {
            EventGroupModel.SHEV shev = mModel as EventGroupModel.SHEV;
            if (shev == null)
            {
                return;
            }
            switch (option)
            {
                case EventGroupView.Options.NUMBER_PRIORITY:
                    if (value is decimal)
                    {
                        shev.priority = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_CAN_ACTIVATE_SHEV:
                    if (value is bool)
                    {
                        shev.isCanSetAlarm = (bool)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_DIRECTION_EMG_OPEN_INVERTED:
                    if (value is bool)
                    {
                        shev.isDirectionInverted = (bool)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_CAN_RESET_SHEV:
                    if (value is bool)
                    {
                        shev.isCanResetAlarm = (bool)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_CLOSE_WINDOWS_WHEN_RESET:
                    if (value is bool)
                    {
                        shev.isClosedWhenReset = (bool)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_CONDITIONS_DELAY:
                    if (value is decimal)
                    {
                        shev.startDelay = (decimal)value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the name as action text, a space and the timed group's ToString(), or action text
        /// followed by " TIME" when no group is picked. For action text O and group G this gives "O
        /// G", or "O TIME" without a group. The rename handler is called directly, so it must have
        /// been set or this throws NullReferenceException.
        /// </summary>
        private void setTimeGroupName(string newName)
        {
            if (((EventGroupModel.Time)mModel).timedGroup != null)
            {
                mModel.name = newName + " " + ((EventGroupModel.Time)mModel).timedGroup.ToString();
            }
            else
            {
                mModel.name = newName + " TIME";
            }
            // The new name string is passed as the sender, with null event arguments.
            renameButtonHandler(mModel.name, null);
            setEventGoupName(mModel.name);
        }

        /// <summary>
        /// Returns for a non-Time model. Hour and minute are taken only as decimals, and weekday
        /// checkboxes turn each day on or off in the model.
        /// </summary>
        private void setTimeOptionValue(EventGroupView.Options option, object value)
        {
            EventGroupModel.Time time = mModel as EventGroupModel.Time;
            if (time == null)
            {
                return;
            }
            switch (option)
            {
                case EventGroupView.Options.NUMBER_TIME_HOUR:
                    if (value is decimal)
                    {
                        time.hour = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_TIME_MINUTE:
                    if (value is decimal)
                    {
                        time.minute = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_OPEN:
                    // Only the selecting (true) event acts, so the deselect event from the
                    // previously chosen radio button leaves the action alone. The name is rebuilt
                    // only if it does not already contain the action text, which is a substring
                    // test.
                    if (value is bool && (bool)value)
                    {
                        time.action = EventGroupModel.Time.TIME_ACTION.OPEN;
                        if (!mModel.name.Contains(strings._OPEN))
                        {
                            setTimeGroupName(strings._OPEN);
                        }
                    }
                    break;
                case EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_CLOSE:
                    // Same rule as OPEN, applied to the CLOSE action and its text.
                    if (value is bool && (bool)value)
                    {
                        time.action = EventGroupModel.Time.TIME_ACTION.CLOSE;
                        if (!mModel.name.Contains(strings._CLOSE))
                        {
                            setTimeGroupName(strings._CLOSE);
                        }
                    }
                    break;
                case EventGroupView.Options.RADIO_BUTTON_TIME_ACTION_RESET:
                    // Same rule as OPEN, applied to the PRIO_RESET action and its text.
                    if (value is bool && (bool)value)
                    {
                        time.action = EventGroupModel.Time.TIME_ACTION.PRIO_RESET;
                        if (!mModel.name.Contains(strings._PRIO_RESET))
                        {
                            setTimeGroupName(strings._PRIO_RESET);
                        }
                    }
                    break;
                // Passes the checkbox state straight through, so false removes the day and true
                // includes it.
                case EventGroupView.Options.CHECKBOX_TIME_MONDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Monday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_TUESDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Tuesday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_WENDESDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Wednesday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_THURSTDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Thursday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_FRIDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Friday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_SATURDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Saturday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIME_SUNDAY:
                    if (value is bool)
                    {
                        time.includeAffectedDay(DayOfWeek.Sunday, (bool)value);
                    }
                    break;
                case EventGroupView.Options.COMBOBOX_TIME_ACTION_PICKER:
                    // Only an EventGroupModel.Vent is accepted. The time group's canId becomes the
                    // first CAN id widened to ushort, or 0 when the id list is empty.
                    if (value is EventGroupModel.Vent)
                    {
                        time.timedGroup = (EventGroupModel.Vent)value;
                        time.canId = (ushort)(canIds.Count > 0 ? canIds[0] : 0);
                        // The name is rebuilt only when it does not already mention the chosen
                        // group's text.
                        if (!mModel.name.Contains(((EventGroupModel.Vent)value).ToString()))
                        {
                            // A name that already holds the reset text keeps the reset prefix
                            // whatever the stored action is. Otherwise the prefix follows the
                            // action, and an action outside the three cases leaves it empty,
                            // giving " G".
                            if (mModel.name.Contains(strings._PRIO_RESET))
                            {
                                mModel.name = strings._PRIO_RESET + " " + ((EventGroupModel.Vent)value).ToString();
                            }
                            else
                            {
                                string newName = "";
                                switch (((EventGroupModel.Time)mModel).action)
                                {
                                    case EventGroupModel.Time.TIME_ACTION.OPEN:
                                        newName = strings._OPEN;
                                        break;
                                    case EventGroupModel.Time.TIME_ACTION.CLOSE:
                                        newName = strings._CLOSE;
                                        break;
                                    case EventGroupModel.Time.TIME_ACTION.PRIO_RESET:
                                        newName = strings._PRIO_RESET;
                                        break;
                                }
                                mModel.name = newName + " " + ((EventGroupModel.Vent)value).ToString();
                            }

                            // Needs a non-null rename handler, just as setTimeGroupName does.
                            // setEventGoupName then pushes the name into the view's text field.
                            renameButtonHandler(mModel.name, null);
                            setEventGoupName(mModel.name);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns for a non-Vent model. Every numeric option is stored only when the value is a
        /// decimal and every checkbox only when it is a bool, and other options fall to the empty
        /// default.
        /// </summary>
        private void setVentOptionValue(EventGroupView.Options option, object value)
        {
            EventGroupModel.Vent vent = mModel as EventGroupModel.Vent;
            if (vent == null)
            {
                return;
            }

            switch (option)
            {
                case EventGroupView.Options.NUMBER_PRIORITY:
                    if (value is decimal)
                    {
                        vent.priority = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_CAN_OPEN_VENT_GROUP:
                    if (value is bool)
                    {
                        vent.canOpen = (bool)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_CAN_CLOSE_VENT_GROUP:
                    if (value is bool)
                    {
                        vent.canClose = (bool)value;
                    }
                    break;
                case EventGroupView.Options.CHECKBOX_TIPTRONIC_SILENT_MODE:
                    if (value is bool)
                    {
                        vent.isTipTronicSilentMode = (bool)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_CONDITIONS_DELAY:
                    if (value is decimal)
                    {
                        vent.startDelay = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_OPEN_STREAK:
                    if (value is decimal)
                    {
                        vent.openingStreak = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_OPEN_SPEED:
                    if (value is decimal)
                    {
                        vent.openingSpeed = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_STREAK:
                    if (value is decimal)
                    {
                        vent.closeingStreak = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_SPEED:
                    if (value is decimal)
                    {
                        vent.closeingSpeed = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_TIPTRONIC_STREAK:
                    if (value is decimal)
                    {
                        vent.tipTronicStreak = (decimal)value;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns for a non-Weather model. Only priority and the closing streak and speed are
        /// written, each only from a decimal value.
        /// </summary>
        private void setWeatherOptionValue(EventGroupView.Options option, object value)
        {
            EventGroupModel.Weather weather = mModel as EventGroupModel.Weather;
            if (weather == null)
            {
                return;
            }
            switch (option)
            {
                case EventGroupView.Options.NUMBER_PRIORITY:
                    if (value is decimal)
                    {
                        weather.priority = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_STREAK:
                    if (value is decimal)
                    {
                        weather.closeingStreak = (decimal)value;
                    }
                    break;
                case EventGroupView.Options.NUMBER_IDM_KNX_CLOSE_SPEED:
                    if (value is decimal)
                    {
                        weather.closeingSpeed = (decimal)value;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
