/*
 * Abstract tab control for a module's settings. Subclasses build their controls through the
 * protected add helpers, which register each control under a ConfigItems.MODULE key in one of two
 * maps: common (editable or displayed configuration) values and live readings. Configuration comes
 * in through setValues: the subclass first handles interdependent keys, then every other model
 * value goes through setValue. getControlValueContext reads a control back into a plain value such
 * as a selection, number, flag, id list or seconds since a fixed epoch. Live readings come from a
 * background task that polls LiveDataCacher about every half second and marshals each non-null
 * value to the UI thread through updateElement, until stopLiveDataUpdater or Dispose sets the
 * shared stop flag. addButtonHandler, addMonitoringEventHandler and licenseCheck attach button
 * handlers, change handlers and licence-based enabling to the built controls.
 */
namespace JALBETIA.PresentationLayer.Views.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using JALBETIA.ManagerLayer;
    using JALBETIA.ManagerLayer.Models.Modules;
    using JALBETIA.PresentationLayer.CustomUiElements;
    using JALBETIA.PresentationLayer.Gui.CustomUIElements;
    using JALBETIA.PresentationLayer.Gui.TabPages;
    using JALBETIA.Properties;
    using JALBETIA.Resources.Languages;

    /// <summary>
    /// Subclasses implement initializeUi to build their tabs and setDependentValues to handle keys
    /// whose controls depend on each other. Reading, writing, event wiring, licence gating and live
    /// polling are shared here, and all of it is driven by the two key-to-control maps.
    /// </summary>
    public abstract class StandardModuleView : ocTabControl
    {
        /// <summary>
        /// Maps each configuration key to the control that shows or edits it.
        /// getControlValueContext, setValue, setValues, addMonitoringEventHandler and licenseCheck
        /// act only on controls registered here, so a control created without an entry is invisible
        /// to them. Keys are unique, so registering the same key twice throws.
        /// </summary>
        protected Dictionary<ConfigItems.MODULE, Control> mCommonValuesUiElements = new Dictionary<ConfigItems.MODULE, Control>();

        /// <summary>
        /// Maps each live-reading key to the control that the polling task refreshes; the
        /// addLiveData helpers fill it. One control may sit under two keys, as the wind rose does
        /// for the main and current direction.
        /// </summary>
        protected Dictionary<ConfigItems.MODULE, Control> mLiveValuesUiElements = new Dictionary<ConfigItems.MODULE, Control>();
        /// <summary>
        /// Both tab pages exist for every instance, but only the ones requested in the constructor
        /// are added to the tab control.
        /// </summary>
        protected PropertiesTabPage mPropertiesTabPage = new PropertiesTabPage();
        protected StatusTabPage mStatusTabPage = new StatusTabPage();
        /// <summary>
        /// Shared between the thread that calls stopLiveDataUpdater, which sets it, and the polling
        /// task, which checks it before each key; nothing in this class clears it again.
        /// </summary>
        private bool mIsLiveDataUpdaterStopped;

        /// <summary>
        /// Status is added before properties, so when both are requested the status page is the
        /// first tab.
        /// </summary>
        protected StandardModuleView(bool isPropertyTabPage = true, bool isStatusTabPage = true)
        {
            if (isStatusTabPage)
            {
                this.TabPages.Add(this.mStatusTabPage);
            }

            if (isPropertyTabPage)
            {
                this.TabPages.Add(this.mPropertiesTabPage);
            }
        }

        /*
         * GETTERS & SETTERS
         */

        public Dictionary<ConfigItems.MODULE, Control> CommonValuesUiElements
        {
            // Returns the view's own map, not a copy, so callers that add or remove entries change
            // what every method here works on.
            get
            {
                return this.mCommonValuesUiElements;
            }
        }
        /*
         * METHODS
         */

        public abstract void initializeUi(byte moduleId, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues);

        /// <summary>
        /// Reads the current value of the control registered under type and returns it boxed.
        /// Returns null when the key is unknown or the control matches none of the listed types.
        /// The checks run in order and the first matching type wins, so where one listed control
        /// type derives from another, the one checked first decides how it is read.
        /// </summary>
        public object getControlValueContext(ConfigItems.MODULE type)
        {
            if (this.mCommonValuesUiElements.ContainsKey(type))
            {
                if (this.mCommonValuesUiElements[type] is AuComboBox)
                {
                    return ((AuComboBox)this.mCommonValuesUiElements[type]).selectedItem;
                }

                if (this.mCommonValuesUiElements[type] is AuNumericInput)
                {
                    return ((AuNumericInput)this.mCommonValuesUiElements[type]).value;
                }

                if (this.mCommonValuesUiElements[type] is AuWindDirectionSelector)
                {
                    return ((AuWindDirectionSelector)this.mCommonValuesUiElements[type]).selected;
                }

                if (this.mCommonValuesUiElements[type] is CheckBox)
                {
                    return ((CheckBox)this.mCommonValuesUiElements[type]).Checked;
                }

                if (this.mCommonValuesUiElements[type] is AuIdRadioButton)
                {
                    return ((AuIdRadioButton)this.mCommonValuesUiElements[type]).id;
                }

                if (this.mCommonValuesUiElements[type] is RadioButton)
                {
                    return ((RadioButton)this.mCommonValuesUiElements[type]).Checked;
                }

                if (this.mCommonValuesUiElements[type] is AuRadioButtonsContainer)
                {
                    return ((AuRadioButtonsContainer)this.mCommonValuesUiElements[type]).selected;
                }

                if (this.mCommonValuesUiElements[type] is TextBox)
                {
                    return ((TextBox)this.mCommonValuesUiElements[type]).Text;
                }
                else if (this.mCommonValuesUiElements[type] is CheckBoxComboBox)
                {
                    // Collects the numbers of the checked items, taken from each item's Name, so
                    // every checked item's Name must contain digits that form a value from 0 to
                    // 255.
                    List<byte> checkedItems = new List<byte>();

                    foreach (CheckBoxComboBoxItem item in ((CheckBoxComboBox)this.mCommonValuesUiElements[type]).CheckBoxItems)
                    {
                        if (item.Checked)
                        {
                            // Drops every non-digit character. For example, a Name of "Out12"
                            // becomes "12" and is added as byte 12; digits are joined even when
                            // split, so "A1B2" also gives 12.
                            string numbersOnly = Regex.Replace(item.Name, "[^0-9]", string.Empty);
                            checkedItems.Add(byte.Parse(numbersOnly));
                        }
                    }


                    // The list follows CheckBoxItems order and is empty, never null, when nothing
                    // is checked.
                    return checkedItems;
                }

                if (this.mCommonValuesUiElements[type] is System.Windows.Forms.ComboBox)
                {
                    // For a plain ComboBox only the position is returned, which is -1 when nothing
                    // is selected.
                    return ((System.Windows.Forms.ComboBox)this.mCommonValuesUiElements[type]).SelectedIndex;
                }

                if (this.mCommonValuesUiElements[type] is System.Windows.Forms.DateTimePicker)
                {
                    System.DateTime signalProgramStart = new System.DateTime(2009, 1, 1, 0, 0, 0);
                    System.Windows.Forms.DateTimePicker usedDateTimePicker = (System.Windows.Forms.DateTimePicker)this.mCommonValuesUiElements[type];

                    /*
                    * Compare with 1.1.2009 and send in seconds.
                    */

                    System.DateTime usedDateTimeDate = new System.DateTime(usedDateTimePicker.Value.Ticks - signalProgramStart.Ticks);

                    // Subtracting the epoch ticks leaves the elapsed time, and dividing by
                    // 10,000,000 ticks per second truncates it to whole seconds. For example, a
                    // picker value one day and half a second after the epoch gives 864,005,000,000
                    // ticks and returns 86,400 as a long. setValue reverses this for
                    // DateTimePicker controls.
                    return usedDateTimeDate.Ticks / 10000000;
                }
            }

            // Labels and other unlisted control types end up here, as do unknown keys.
            return null;
        }

        /// <summary>
        /// Writes value into the control registered under item, choosing the branch by both the
        /// value's runtime type and the control's type. The first matching pair wins, and a pair
        /// that matches no branch is ignored without error. For example, an int sent to an
        /// AuComboBox skips the index branches and lands in the generic selectedItem branch further
        /// down.
        /// </summary>
        public void setValue(ConfigItems.MODULE item, object value)
        {
            if (!this.mCommonValuesUiElements.ContainsKey(item))
            {
                // Unknown keys are ignored without error, so a model may carry keys that this view
                // does not show.
                return;
            }

            if (value is string && this.mCommonValuesUiElements[item] is Label)
            {
                ((Label)this.mCommonValuesUiElements[item]).Text = (string)value;
            }
            else if (value is decimal && this.mCommonValuesUiElements[item] is AuComboBox)
            {
                ((AuComboBox)this.mCommonValuesUiElements[item]).selectedIndex = (decimal)value;
            }
            else if (value is ushort && this.mCommonValuesUiElements[item] is AuComboBox)
            {
                ((AuComboBox)this.mCommonValuesUiElements[item]).selectedIndex = (ushort)value;
            }
            else if (value is decimal && this.mCommonValuesUiElements[item] is AuNumericInput)
            {
                ((AuNumericInput)this.mCommonValuesUiElements[item]).value = (decimal)value;
            }
            else if (value is int && this.mCommonValuesUiElements[item] is AuNumericInput)
            {
                ((AuNumericInput)this.mCommonValuesUiElements[item]).value = (int)value;
            }
            else if (value is bool && this.mCommonValuesUiElements[item] is CheckBox)
            {
                ((CheckBox)this.mCommonValuesUiElements[item]).Checked = (bool)value;
            }
            else if (value is bool && this.mCommonValuesUiElements[item] is RadioButton)
            {
                ((RadioButton)this.mCommonValuesUiElements[item]).Checked = (bool)value;
            }
            else if (value is bool && this.mCommonValuesUiElements[item] is AuIdRadioButton)
            {
                ((AuIdRadioButton)this.mCommonValuesUiElements[item]).Checked = (bool)value;
            }
            else if (value is string && this.mCommonValuesUiElements[item] is TextBox)
            {
                ((TextBox)this.mCommonValuesUiElements[item]).Text = (string)value;
            }
            else if (value is List<string> && this.mCommonValuesUiElements[item] is TextBox)
            {
                TextBox tb = this.mCommonValuesUiElements[item] as TextBox;
                // The box is cleared first and each entry is appended without a separator, so
                // entries must carry their own line breaks to appear on separate lines.
                tb.Clear();

                foreach (string line in (List<string>)value)
                {
                    tb.AppendText(line);
                }
            }
            else if (value is decimal && this.mCommonValuesUiElements[item] is AuRadioButtonsContainer)
            {
                ((AuRadioButtonsContainer)this.mCommonValuesUiElements[item]).selected = (decimal)value;
            }
            else if (this.mCommonValuesUiElements[item] is AuRadioButtonsContainer)
            {
                // Reached for any value that is not a decimal, including null. The unboxing cast
                // succeeds only for a boxed int, so a boxed ushort, a long or null raises an
                // exception, which is logged here and leaves the selection unchanged.
                try
                {
                    ((AuRadioButtonsContainer)this.mCommonValuesUiElements[item]).selected = (int)value;
                }
                catch (Exception)
                {
                    Console.WriteLine("cast to int FAIL! Key: " + item + " Value:" + this.mCommonValuesUiElements[item]);
                }
            }
            else if (value is Akku && this.mCommonValuesUiElements[item] is AuComboBox)
            {
                ((AuComboBox)this.mCommonValuesUiElements[item]).selectedItem = (Akku)value;
            }
            else if (value is List<byte> && this.mCommonValuesUiElements[item] is CheckBoxComboBox)
            {
                List<byte> values = (List<byte>)value;
                // Only sets matching items to checked; items whose number is absent from the list
                // keep whatever state they already had.
                foreach (CheckBoxComboBoxItem item2 in ((CheckBoxComboBox)this.mCommonValuesUiElements[item]).CheckBoxItems)
                {
                    string numberOnly = Regex.Replace(item2.Name, "[^0-9]", string.Empty);
                    // Names without digits are skipped before parsing. For example, an item named
                    // "Out3" is checked when the list contains 3.
                    if (numberOnly.Length > 0 && values.Contains(byte.Parse(numberOnly)))
                    {
                        item2.Checked = true;
                    }
                }
            }
            else if (value is int && this.mCommonValuesUiElements[item] is AuWindDirectionSelector)
            {
                ((AuWindDirectionSelector)this.mCommonValuesUiElements[item]).selected = (int)value;
            }
            else if (value != null && this.mCommonValuesUiElements[item] is AuComboBox)
            {
                ((AuComboBox)this.mCommonValuesUiElements[item]).selectedItem = value;
            }
            else if (value is int && this.mCommonValuesUiElements[item] is System.Windows.Forms.ComboBox)
            {
                ((System.Windows.Forms.ComboBox)this.mCommonValuesUiElements[item]).SelectedIndex = (int)value;
            }
            else if (value is long && this.mCommonValuesUiElements[item] is System.Windows.Forms.DateTimePicker)
            {
                // The value is in whole seconds since the same epoch that getControlValueContext
                // uses. For example, 3,600 becomes 36,000,000,000 ticks, one hour after the epoch.
                long time = (long)value;

                /**
                * Ticks --> count_fe_sec in 1 seconds = 10000000.
                */
                time *= 10000000;

                /**
                * Calculations to get value from epoche 1.1.2009 in seconds.
                **/
                System.DateTime signalProgramStart = new System.DateTime(2009, 1, 1, 0, 0, 0);
                System.DateTime usedDateTime = new System.DateTime(signalProgramStart.Ticks + time);

                /**
                * Set value.
                **/
                ((System.Windows.Forms.DateTimePicker)this.mCommonValuesUiElements[item]).Value = usedDateTime;

                /**
                * Teste for overDue Values.
                **/
                if (usedDateTime.Year > 2120)
                {
                    ((System.Windows.Forms.DateTimePicker)this.mCommonValuesUiElements[item]).Value = System.DateTime.Now.AddYears(1);
                    ((System.Windows.Forms.DateTimePicker)this.mCommonValuesUiElements[item]).CustomFormat = "    ";
                }
            }
        }

        /// <summary>
        /// Loads a whole model into the common controls. Keys present in the model but not
        /// registered in the map are never read.
        /// </summary>
        public void setValues(StandardModuleModel model)
        {
            // Must run first so the subclass can set controls whose values constrain others before
            // the generic pass; the keys it returns are skipped below so their values are not
            // overwritten.
            List<ConfigItems.MODULE> excludedValues = this.setDependentValues(model);

            foreach (var tempUi in this.mCommonValuesUiElements)
            {
                //If it's not a dependend value
                if (!excludedValues.Contains(tempUi.Key))
                {
                    // A null from the model matches no writing branch in setValue, so that control
                    // keeps its current content.
                    this.setValue(tempUi.Key, model.get(tempUi.Key));
                }
            }
        }

        /// <summary>
        /// Attaches handler to every AuButton anywhere under this view, whether or not the button
        /// is registered in a map.
        /// </summary>
        internal void addButtonHandler(EventHandler handler)
        {
            this.iterateThroughChildrenControls(this, handler);
        }

        /// <summary>
        /// Subscribes handler to the change notification of each registered common control so the
        /// caller learns of edits. A null handler is ignored, Labels and other unlisted types get
        /// no subscription, and live-value controls are not touched.
        /// </summary>
        internal void addMonitoringEventHandler(EventHandler handler)
        {
            if (handler != null)
            {
                foreach (var tempUi in this.mCommonValuesUiElements)
                {
                    // The first matching type wins, so the custom combo types are checked before
                    // the plain ComboBox branch.
                    if (tempUi.Value is AuComboBox)
                    {
                        ((AuComboBox)tempUi.Value).addMonitoringHandler(handler);
                    }
                    else if (tempUi.Value is CheckBoxComboBox)
                    {
                        ((CheckBoxComboBox)tempUi.Value).addMonitoringHandler(handler);
                    }
                    else if (tempUi.Value is System.Windows.Forms.ComboBox)
                    {
                        ((System.Windows.Forms.ComboBox)tempUi.Value).SelectedIndexChanged += handler;
                    }
                    else if (tempUi.Value is AuNumericInput)
                    {
                        ((AuNumericInput)tempUi.Value).addEventHandler(handler);
                    }
                    else if (tempUi.Value is CheckBox)
                    {
                        ((CheckBox)tempUi.Value).CheckedChanged += handler;
                    }
                    else if (tempUi.Value is RadioButton)
                    {
                        ((RadioButton)tempUi.Value).CheckedChanged += handler;
                    }
                    else if (tempUi.Value is AuRadioButtonsContainer)
                    {
                        ((AuRadioButtonsContainer)tempUi.Value).addMonitoringHandler(handler);
                    }
                    else if (tempUi.Value is TextBox)
                    {
                        ((TextBox)tempUi.Value).TextChanged += handler;
                    }
                    else if (tempUi.Value is AuWindDirectionSelector)
                    {
                        ((AuWindDirectionSelector)tempUi.Value).addMonitoringHandler(handler);
                    }
                    else if (tempUi.Value is AuButton)
                    {
                        ((AuButton)tempUi.Value).addEventHandler(handler);
                    }
                    else if (tempUi.Value is System.Windows.Forms.DateTimePicker)
                    {
                        ((System.Windows.Forms.DateTimePicker)tempUi.Value).ValueChanged += handler;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only at the View licence level. There, each common control is enabled exactly when
        /// the VISIBILITY table maps its key to true, and keys missing from the table are disabled.
        /// At other levels enabled states are left as they are, so this method never re-enables a
        /// control.
        /// </summary>
        internal void licenseCheck()
        {
            if (ProductRegistration.SerialCode.getLicenseLevel() == ProductRegistration.LicenseLevel.View)
            {
                foreach (var tempEntry in this.mCommonValuesUiElements)
                {
                    if (ProductRegistration.Registration.VISIBILITY.ContainsKey(tempEntry.Key))
                    {
                        tempEntry.Value.Enabled = ProductRegistration.Registration.VISIBILITY[tempEntry.Key];
                    }
                    else
                    {
                        tempEntry.Value.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a background task that walks every live key about every 500 ms until stopped. For
        /// each key it asks LiveDataCacher for the latest reading for canId and moduleId and hands
        /// each non-null reading to updateElement on the UI thread. Each call starts its own task,
        /// and all tasks share the one stop flag.
        /// </summary>
        internal void startLiveDataUpdater(byte canId, byte moduleId)
        {
            new Task(() =>
            {
                // Marks the pool thread as background so the loop does not keep the process alive
                // on exit.
                Thread.CurrentThread.IsBackground = true;

                while (true)
                {
                    try
                    {
                        // Iterates over a copy of the keys, so the foreach does not enumerate the
                        // dictionary itself; keys registered later are picked up on the next pass.
                        foreach (ConfigItems.MODULE type in this.mLiveValuesUiElements.Keys.ToList())
                        {
                            // Checked per key, so a stop takes effect before the next key rather
                            // than at the end of a pass; returning ends the task for good.
                            if (this.mIsLiveDataUpdaterStopped)
                            {
                                return;
                            }

                            object value = LiveDataCacher.getInstance().getData(canId, moduleId, type);

                            // Readings the cache does not have are skipped, and a view that is
                            // already disposed gets no further UI calls.
                            if (value != null && !this.IsDisposed)
                            {
                                // Invoke blocks this task until updateElement has run on the UI
                                // thread, so one pass never queues more updates than there are
                                // keys.
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    this.updateElement(type, value);
                                }));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in a pass is only written to the console, and the loop
                        // carries on.
                        Console.WriteLine(e.ToString());
                    }

                    // The pause follows every pass, including one that threw, so a failing cache
                    // is retried about every 500 ms rather than in a tight loop.
                    Thread.Sleep(500);
                }
            }).Start();
        }

        /// <summary>
        /// Only sets the flag and returns at once, without waiting for the task to finish.
        /// </summary>
        internal void stopLiveDataUpdater()
        {
            this.mIsLiveDataUpdaterStopped = true;
        }

        /// <summary>
        /// Applies one live reading to its control, picking the update by value type and control
        /// type. It must run on the UI thread, which startLiveDataUpdater ensures through Invoke.
        /// Unknown keys, disposed controls and unmatched pairs are ignored.
        /// </summary>
        internal void updateElement(ConfigItems.MODULE type, object value)
        {
            if (this.mLiveValuesUiElements.ContainsKey(type) && !this.mLiveValuesUiElements[type].IsDisposed)
            {
                if (value is string && this.mLiveValuesUiElements[type] is Label)
                {
                    this.mLiveValuesUiElements[type].Text = (string)value;
                }
                else if (value is string[] && this.mLiveValuesUiElements[type] is Label)
                {
                    // Uses the first two entries joined by a space, so {"A", "B"} shows "A B". An
                    // array with fewer than two entries throws, and the polling loop catches that.
                    this.mLiveValuesUiElements[type].Text = ((string[])value)[0] + " " + ((string[])value)[1];
                }
                else if (value is bool && this.mLiveValuesUiElements[type] is Label)
                {
                    // Shows bool.ToString(), that is "True" or "False".
                    this.mLiveValuesUiElements[type].Text = value.ToString();
                }
                else if (value is bool && this.mLiveValuesUiElements[type] is CheckBox)
                {
                    ((CheckBox)this.mLiveValuesUiElements[type]).Checked = (bool)value;
                }
                else if (value is bool && this.mLiveValuesUiElements[type] is Gui.Rain)
                {
                    ((Gui.Rain)this.mLiveValuesUiElements[type]).SetRainState((bool)value);
                }
                else if (value is int && this.mLiveValuesUiElements[type] is Gui.WindRose)
                {
                    Console.WriteLine("WD value: " + value);

                    // The same wind rose is registered under both wind-direction keys, so the key,
                    // not the control, decides which needle moves: the main key sets the main
                    // direction and any other key sets the secondary one.
                    if (type == ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION)
                    {
                        ((Gui.WindRose)this.mLiveValuesUiElements[type]).SetMainDirection((int)value);
                    }
                    else
                    {
                        ((Gui.WindRose)this.mLiveValuesUiElements[type]).SetSecondaryDirection((int)value);
                    }
                }
                else if (value is List<string> && this.mLiveValuesUiElements[type] is TextBox)
                {
                    TextBox tb = this.mLiveValuesUiElements[type] as TextBox;
                    // As in setValue, entries are appended without separators.
                    tb.Clear();

                    foreach (string line in (List<string>)value)
                    {
                        tb.AppendText(line);
                    }
                }
                else if (value is string && this.mLiveValuesUiElements[type] is TextBox)
                {
                    ((TextBox)this.mLiveValuesUiElements[type]).Text = (string)value;
                }
            }
        }

        /*
         * METHODS
         */

        protected abstract List<ConfigItems.MODULE> setDependentValues(StandardModuleModel model);

        /// <summary>
        /// Adds a firmware-update group to groupBox, with labels for the available version and date
        /// plus an update button, all registered as common values so setValues fills the labels.
        /// Because Dictionary.Add throws on a repeated key, this can run only once per view.
        /// </summary>
        protected void addFirmwareUpdate(AuFlowLayoutGroupBox groupBox, bool onlyOnceUsed = false)
        {
            AuCheckBoxGroupBox group = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, strings._FIRMWARE_UPDATE, Gui.AuColors.ventColorLight);
            groupBox.addControlToFlowLayout(group);

            AuUiElementFactory.addNewLabel(group, "_AVAILABLE_FIRMWARE_VERSION", ContentAlignment.MiddleLeft);
            // The right-aligned value label shows "0" until setValues writes the real value; the
            // left label is only a caption and is not registered.
            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_VERSION, AuUiElementFactory.addNewLabel(group, "0", ContentAlignment.MiddleRight));

            AuUiElementFactory.addNewLabel(group, "_AVAILABLE_FIRMWARE_DATE", ContentAlignment.MiddleLeft);
            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.AVAILABLE_FIRMWARE_DATE, AuUiElementFactory.addNewLabel(group, "0", ContentAlignment.MiddleRight));

            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.FIRMWARE_UPDATE, AuUiElementFactory.addNewTextButton(group, "_START_UPDATE_THIS_MODULE", null, AuEvents.UiEvents.USER_PRESSED_FIRMWARE_UPDATE));

            // With onlyOnceUsed set, the button for updating all modules of this type is left out
            // and FIRMWARE_ALL_UPDATE stays unregistered, so setValue and getControlValueContext
            // ignore that key.
            if (!onlyOnceUsed)
            {
                this.mCommonValuesUiElements.Add(ConfigItems.MODULE.FIRMWARE_ALL_UPDATE, AuUiElementFactory.addNewTextButton(group, "_START_UPDATE_ALL_MODULES_OF_THIS_TYPE", null, AuEvents.UiEvents.USER_PRESSED_ALL_FIRMWARE_UPDATE));
            }
        }

        /// <summary>
        /// Builds a hardware-info group of caption and value label pairs for firmware version,
        /// firmware date and hardware revision, and registers the value labels as common values.
        /// Like addFirmwareUpdate, it can run only once per view.
        /// </summary>
        protected void addHardwareInfos(AuFlowLayoutGroupBox groupBox, byte modBusId)
        {
            AuCheckBoxGroupBox group = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "_HARDWARE_INFO", Gui.AuColors.ventColorLight);

            AuUiElementFactory.addNewLabel(group, "_FIRMWARE_VERSION", ContentAlignment.MiddleLeft);
            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.FIRMWARE_VERSION, AuUiElementFactory.addNewLabel(group, "0", ContentAlignment.MiddleRight));

            AuUiElementFactory.addNewLabel(group, "_FIRMWARE_DATE", ContentAlignment.MiddleLeft);
            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.FIRMWARE_DATE, AuUiElementFactory.addNewLabel(group, "0", ContentAlignment.MiddleRight));

            AuUiElementFactory.addNewLabel(group, "_HARDWARE_REVISION", ContentAlignment.MiddleLeft);
            this.mCommonValuesUiElements.Add(ConfigItems.MODULE.HARDWARE_REVISION, AuUiElementFactory.addNewLabel(group, "0", ContentAlignment.MiddleRight));

            // Unlike addFirmwareUpdate, the group is added to the layout only after it has been
            // filled.
            groupBox.addControlToFlowLayout(group);
        }

        /// <summary>
        /// Turns liveValues into one group box per outer key, titled by that key, with a caption
        /// label and a value label for each entry. Each value label starts with the entry's object
        /// as text and is registered as a live value for the poller. Every entry key must be unique
        /// across all groups, and every entry value must be non-null because its ToString is
        /// called.
        /// </summary>
        protected void addLiveData(AuFlowLayoutGroupBox liveDataGroupBox, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues, bool isSignalModule = false)
        {
            foreach (KeyValuePair<string, Dictionary<ConfigItems.MODULE, object>> group in liveValues)
            {
                AuCheckBoxGroupBox groupToAdd = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, group.Key, Gui.AuColors.ventColorLight);

                foreach (KeyValuePair<ConfigItems.MODULE, object> item in group.Value)
                {
                    // The caption is the enum name with a leading underscore, so a key FOO gives
                    // "_FOO".
                    AuUiElementFactory.addNewLabel(groupToAdd, "_" + item.Key.ToString(), ContentAlignment.MiddleLeft);
                    this.mLiveValuesUiElements.Add(item.Key, AuUiElementFactory.addNewLabel(groupToAdd, item.Value.ToString(), ContentAlignment.MiddleRight));
                }

                // Some group keys get an extra action button: the drive-line group always, and the
                // outputs group only for signal modules.
                if (group.Key == "_DRIVE_LINE_SYSTEM")
                {
                    AuUiElementFactory.addNewTextButton(groupToAdd, "_TEACH_DRIVE_LINE", null, AuEvents.UiEvents.USER_PRESSED_TEACH_DRIVE_NEW);
                }
                else if (group.Key == "_OUTPUTS" & isSignalModule)
                {
                    AuUiElementFactory.addNewTextButton(groupToAdd, "_REVERSE", null, AuEvents.UiEvents.USER_PRESSED_RESET_RELAIS);
                }

                liveDataGroupBox.addControlToFlowLayout(groupToAdd);
            }

            // The identify button is added after all groups, so it ends up last in the layout.
            AuCheckBoxGroupBox dummyGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "", Gui.AuColors.ventColorLight);
            liveDataGroupBox.addControlToFlowLayout(AuUiElementFactory.addNewTextButton(dummyGroup, "_IDENTIFY_MODULE", null, AuEvents.UiEvents.USER_PRESSED_IDENTIFY_MODULE));
        }


        /// <summary>
        /// Uses the same layout as addLiveData, but each reading is shown by a check box, which
        /// updateElement ticks from bool readings; no extra group buttons are added.
        /// </summary>
        protected void addLiveDataKnx(AuFlowLayoutGroupBox liveDataGroupBox, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues)
        {
            foreach (KeyValuePair<string, Dictionary<ConfigItems.MODULE, object>> group in liveValues)
            {
                AuCheckBoxGroupBox groupToAdd = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, group.Key, Gui.AuColors.ventColorLight);

                foreach (KeyValuePair<ConfigItems.MODULE, object> item in group.Value)
                {
                    AuUiElementFactory.addNewLabel(groupToAdd, "_" + item.Key.ToString(), ContentAlignment.MiddleLeft);
                    var checkBox = AuUiElementFactory.addNewCheckBox(groupToAdd, item.Value.ToString());
                    // Disabled so the user cannot change a value that only mirrors the module.
                    checkBox.Enabled = false;
                    this.mLiveValuesUiElements.Add(item.Key, checkBox);
                }

                liveDataGroupBox.addControlToFlowLayout(groupToAdd);
            }

            AuCheckBoxGroupBox dummyGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "", Gui.AuColors.ventColorLight);
            liveDataGroupBox.addControlToFlowLayout(AuUiElementFactory.addNewTextButton(dummyGroup, "_IDENTIFY_MODULE", null, AuEvents.UiEvents.USER_PRESSED_IDENTIFY_MODULE));
        }

        /// <summary>
        /// Uses the same group-per-key layout as addLiveData with two special readings: rain gets a
        /// Gui.Rain control, and the main wind direction gets a Gui.WindRose that is registered
        /// under both wind-direction keys.
        /// </summary>
        protected void addLiveDataWeather(AuFlowLayoutGroupBox liveDataGroupBox, Dictionary<string, Dictionary<ConfigItems.MODULE, object>> liveValues)
        {
            foreach (KeyValuePair<string, Dictionary<ConfigItems.MODULE, object>> group in liveValues)
            {
                AuCheckBoxGroupBox groupToAdd = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, group.Key, Gui.AuColors.ventColorLight);
                // A legend panel is created for every group but is filled and added only for the
                // wind-direction group.
                Panel wd = new Panel();

                foreach (KeyValuePair<ConfigItems.MODULE, object> item in group.Value)
                {
                    if (item.Key == ConfigItems.MODULE.WM_RAIN)
                    {
                        Gui.Rain rain = new Gui.Rain();
                        rain.Name = "_WM_RAIN";
                        rain.Size = new System.Drawing.Size(250, 200);
                        groupToAdd.addControl(rain, false, false);

                        this.mLiveValuesUiElements.Add(item.Key, rain);
                    }
                    else if (item.Key == ConfigItems.MODULE.WM_MAIN_WIND_DIRECTION)
                    {
                        Gui.WindRose windrose = new Gui.WindRose();
                        windrose.Size = new System.Drawing.Size(216, 216);
                        groupToAdd.addControl(windrose, false, false);
                        this.mLiveValuesUiElements.Add(item.Key, windrose);
                        // Registering the rose a second time lets the poller deliver the current
                        // direction to it, and updateElement then moves the secondary needle for
                        // this key.
                        this.mLiveValuesUiElements.Add(ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION, windrose);
                    }
                    else if (item.Key == ConfigItems.MODULE.WM_CURRENT_WIND_DIRECTION)
                    {
                        // handled at the creation of the wind rose above
                    }
                    else
                    {
                        AuUiElementFactory.addNewLabel(groupToAdd, "_" + item.Key.ToString(), ContentAlignment.MiddleLeft);
                        this.mLiveValuesUiElements.Add(item.Key, AuUiElementFactory.addNewLabel(groupToAdd, item.Value.ToString(), ContentAlignment.MiddleRight));
                    }
                }

                // The legend explains the rose's two arrows, the small arrow image for the main
                // direction and the big one for the current direction, stacked top to bottom at
                // fixed pixel positions inside a 180 by 200 panel.
                if (group.Key == "_WIND_DIRECTION")
                {

                    //Extrawindrose
                    wd.Width = 180;
                    wd.Height = 200;

                    Label label1 = new Label();
                    label1.AutoSize = true;
                    label1.Location = new Point(30, 8);
                    label1.Size = new System.Drawing.Size(40, 13);
                    label1.Text = "_WM_MAIN_WIND_DIRECTION";
                    label1.Text = strings._WM_MAIN_WIND_DIRECTION;

                    wd.Controls.Add(label1);

                    PictureBox picture1 = new PictureBox();
                    picture1.Size = new System.Drawing.Size(20, 21);


                    picture1.Image = Properties.Resources.ArrowSmall;
                    picture1.SizeMode = PictureBoxSizeMode.Zoom;
                    picture1.Location = new Point(40, 30);
                    wd.Controls.Add(picture1);

                    Label label2 = new Label();
                    label2.AutoSize = true;
                    label2.Location = new Point(30, 50);  //+3px sized Picture  + 3px gap
                    label2.Size = new System.Drawing.Size(40, 13);
                    label2.Name = "_WM_CURRENT_WIND_DIRECTION";
                    label2.Text = strings._WM_CURRENT_WIND_DIRECTION;

                    wd.Controls.Add(label2);


                    PictureBox picture2 = new PictureBox();
                    picture2.Size = new System.Drawing.Size(40, 43);

                    picture2.Image = Properties.Resources.ArrowBig;
                    picture2.SizeMode = PictureBoxSizeMode.Zoom;
                    picture2.Location = new Point(40, 55);  //+3px gap
                    wd.Controls.Add(picture2);

                    groupToAdd.addControl(wd, false, false);
                }

                liveDataGroupBox.addControlToFlowLayout(groupToAdd);
            }

            AuCheckBoxGroupBox dummyGroup = AuUiElementFactory.getNewAuCheckBoxGroupBox(2, "", Gui.AuColors.ventColorLight);
            liveDataGroupBox.addControlToFlowLayout(AuUiElementFactory.addNewTextButton(dummyGroup, "_IDENTIFY_MODULE", null, AuEvents.UiEvents.USER_PRESSED_IDENTIFY_MODULE));
        }

        /// <summary>
        /// Sets the stop flag before the base disposal so the polling task returns at its next key
        /// check instead of updating a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.stopLiveDataUpdater();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Depth-first: children are visited before the control itself, and the recursion reaches
        /// every nesting level, such as a button inside a group box inside a tab page.
        /// </summary>
        private void iterateThroughChildrenControls(Control control, EventHandler handler)
        {
            foreach (Control childControl in control.Controls)
            {
                this.iterateThroughChildrenControls(childControl, handler);
            }

            AuButton auButton = control as AuButton;
            if (auButton != null)
            {
                auButton.addEventHandler(handler);
            }
        }
    }
}
