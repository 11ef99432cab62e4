using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Gui.CustomUiElements;
using JALBETIA.PresentationLayer.Gui.CustomUIElements;
using JALBETIA.ManagerLayer.Controllers;

namespace JALBETIA.PresentationLayer.Views
{
    /// <summary>
    /// Builds the standard form controls. The label text comes from Languages.getString(name), and
    /// the same key becomes the control's Name, so the key is also how the control is looked up
    /// later.
    /// </summary>
    public static class AuUiElementFactory
    {
        public static Control addNewAuNumericPanel(AuCheckBoxGroupBox control, string labelName, decimal maxValue,
                                                   decimal minValue, int decimalPlaces, string unit = "",
                                                   EventHandler newHandler = null, decimal? defaultValue = null)
        {
            var inputArea = new AuNumericInput(labelName, Languages.getString(labelName), maxValue,
                                               minValue, decimalPlaces, unit);

            // The default is applied before the handler is attached, so the initial value does not
            // fire the new handler.
            if (defaultValue != null)
            {
                inputArea.value = (decimal)defaultValue;
            }

            if (newHandler != null)
            {
                inputArea.addEventHandler(newHandler);
            }
            // A null container is allowed; the input is then returned unparented for the caller to
            // place.
            if (control != null)
            {
                control.addControl(inputArea, true, true);
            }
            return inputArea;
        }

        public static Control addNewCheckBox(AuCheckBoxGroupBox newBox, string name,
                                                    EventHandler newHandler = null, bool? isSelected = null)
        {
            CheckBox newCheckBox = new CheckBox
            {
                Text = Languages.getString(name),
                Name = name
            };
            // The state is set before the handler is attached, so loading a saved state does not
            // raise CheckedChanged.
            if (isSelected != null)
            {
                newCheckBox.Checked = (bool)isSelected;
            }
            if (newHandler != null)
            {
                newCheckBox.CheckedChanged += newHandler;
            }
            // This method and the other builders that add to newBox call it without a null check,
            // so newBox must not be null.
            newBox.addControl(newCheckBox, true, true);
            return newCheckBox;
        }

        public static Control addNewCheckBoxComboBox(AuCheckBoxGroupBox newBox, string name,
                                                    List<KeyValuePair<byte, string>> idNames)
        {
            CheckBoxComboBox sender = new CheckBoxComboBox();
            sender.Name = name;

            foreach (var pair in idNames)
            {
                CheckBoxComboBoxItem item = new CheckBoxComboBoxItem(sender, pair.Value);
                // The byte id is kept as the item's Name in decimal text, e.g. id 12 becomes "12",
                // so reading it back means parsing that text.
                item.Name = pair.Key.ToString();
                sender.Items.Add(item);
            }
            newBox.addControl(sender, true, true);
            return sender;
        }

        public static Control addNewComboBox(AuCheckBoxGroupBox newBox, string[] items, string elementName = "")
        {
            // The caller's array is overwritten in place with the translated strings; passing the
            // same array twice would translate text that is already translated.
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Languages.getString(items[i]);
            }
            var newComboBox = new ComboBox();
            newComboBox.Height = 25;
            newComboBox.Items.AddRange(items);
            // The Name is set only for a non-empty elementName; otherwise the ComboBox keeps its
            // default Name.
            if (elementName != "")
            {
                newComboBox.Name = elementName;
            }
            newBox.addControl(newComboBox, true, true);
            return newComboBox;
        }

        public static Control addNewComboBox(AuCheckBoxGroupBox newBox, string labelName, 
                                                    object[] items, EventHandler newHandler = null)
        {
            var sender = new AuComboBox(labelName, Languages.getString(labelName), items, newHandler);
            newBox.addControl(sender, true, true);
            return sender;
        }

        /// <summary>
        /// initializes a new AuIdRadioButton Control
        /// </summary>
        /// <param name="control">the control in which the button shall be shown</param>
        /// <param name="name">the name of the button to be created</param>
        /// <param name="id">the id for the corresponding AuIdRadioButton</param>
        /// <param name="newHandler">callback which will be triggered with the change event;
        /// can be overwritten; can be null</param>
        /// <param name="isSelected">flag which is set as checked attribute of the view; used to initalize the view
        /// if there is one loaded from the ram; nullable</param>
        /// <returns>the newly created control</returns>
        public static Control addNewIdRadioButton(IAuAutoOrganizing control, string name, int id,
                                                  EventHandler newHandler = null,
                                                  bool? isSelected = null)
        {
            AuIdRadioButton radioButton = new AuIdRadioButton(id);
            return initializeRadioButton(control, radioButton, name, newHandler, isSelected);
        }

        public static Control addNewLabel(IAuAutoOrganizing newBox, string name, 
                                                 ContentAlignment textAlignment = ContentAlignment.MiddleLeft) 
        {
            Label result = new Label
            {
                Name = name,
                Text = Languages.getString(name),
                TextAlign = textAlignment,
                AutoSize = false
            };
            newBox.addControl(result, true, true);
            return result;
        }

        /// <summary>
        /// initializes a new AuOperationModeRadioButton Control
        /// </summary>
        /// <param name="control">the control in which the button shall be shown</param>
        /// <param name="name">the name of the button to be created</param>
        /// <param name="type">the type for the corresponding AuOperationModeRadioButton</param>
        /// <param name="newHandler">callback which will be triggered with the change event;
        /// can be overwritten; can be null</param>
        /// <returns>the newly created control</returns>
        public static Control addNewOperationModeRadioButton(IAuAutoOrganizing control, string name,
                                                             AuOperationModeRadioButton.Type type,
                                                             EventHandler newHandler = null)
        {
            AuOperationModeRadioButton radioButton = new AuOperationModeRadioButton(type);
            return initializeRadioButton(control, radioButton, name, newHandler);
        }

        /// <summary>
        /// initializes a new radio button control
        /// </summary>
        /// <param name="control">the control in which the button shall be shown</param>
        /// <param name="name">the name of the button to be created</param>
        /// <param name="newHandler">callback which will be triggered with the change event;
        /// can be overwritten; can be null</param>
        /// <param name="isSelected">flag which is set as checked attribute of the view; used to initalize the view
        /// if there is one loaded from the ram; nullable</param>
        /// <returns>the newly created control</returns>
        public static Control addNewRadioButton(IAuAutoOrganizing control, string name,
                                                EventHandler newHandler = null, bool? isSelected = null)
        {
            RadioButton radioButton = new RadioButton();
            return initializeRadioButton(control, radioButton, name, newHandler, isSelected);
        }

        /// <summary>
        /// initializes a new AUbutton (improved Button)
        /// a AuEvents.UiEvents can be given, which is passed on to the button
        /// </summary>
        /// <param name="control">the control in which the button shall be shown</param>
        /// <param name="name">the name of the button to be created</param>
        /// <param name="newHandler">callback which will be added to the button; can be null</param>
        /// <param name="uiEvent">the related UiEvent</param>
        /// <returns>the newly created AUbutton(improved Button)</returns>
        public static AuButton addNewTextButton(AuCheckBoxGroupBox control, string name,
                                                EventHandler newHandler = null,
                                                AuEvents.UiEvents uiEvent = AuEvents.UiEvents.NONE)
        {
            
            AuButton newButton = new AuButton(Languages.getString(name),
                                              uiEvent);
            newButton.Name = name;
            if (newHandler != null)
            {
                newButton.addEventHandler(newHandler);
            }
            if (control != null)
            {
                control.addControl(newButton, true, true);
            }
            return newButton;
        }

        public static Control addNewWindDirectionSelector(AuCheckBoxGroupBox newBox)
        {
            AuWindDirectionSelector direction = new AuWindDirectionSelector();
            // The selector is centred horizontally and placed 20 px down; with a 300 px box and a
            // 100 px selector, X = (300 - 100) / 2 = 100.
            direction.Location = new Point((newBox.Width - direction.Width) / 2, 20);
            // It is added straight to Controls rather than through addControl, so the box's column
            // layout does not place it. The box is then resized to the selector height plus 40 px,
            // which leaves room above and below.
            newBox.Controls.Add(direction);
            newBox.Height = direction.Height + 40;
            return direction;
        }

        public static AuCheckBoxGroupBox getNewAuCheckBoxGroupBox(int columnsCount, string name,
                                                Color? borderColor = null)
        {
            // With no colour given, the border falls back to LightGray.
            return new AuCheckBoxGroupBox(columnsCount, borderColor ?? Color.LightGray)
            {
                Name = name,
                Text = Languages.getString(name)
            };
        }

        public static AuGroupBox getNewAuGroupBox(string name, string contorlUnitName = "")
        {
            AuGroupBox newAuGroupBox;
            // With a control unit name, the translated title gets that name appended after a
            // space, e.g. "Ventilation" plus "CU1" gives "Ventilation CU1". The Name always gets
            // the suffix "GroupBox", whatever the title is.
            if (contorlUnitName != "")
            {
                newAuGroupBox = new AuGroupBox()
                {
                    Name = name + "GroupBox",
                    AutoSize = true,
                    Size = new System.Drawing.Size(454, 236),
                    Text = Languages.getString(name) + " " + contorlUnitName
                };
            }
            else
            {
                newAuGroupBox = new AuGroupBox()
                {
                    Name = name + "GroupBox",
                    AutoSize = true,
                    Size = new System.Drawing.Size(454, 236),
                    Text = Languages.getString(name)
                };
            }

            return newAuGroupBox;
        }

        public static Label getNewEventGroupTitle(string name)
        {
            return new Label()
            {
                BackColor = Color.Transparent,
                Dock = System.Windows.Forms.DockStyle.Top,
                Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular,
                                               System.Drawing.GraphicsUnit.Point, ((byte)(0))),
                ForeColor = System.Drawing.Color.Black,
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                Text = Languages.getString(name),
                Padding = new Padding(58, 0, 20, 0),
                Size = new System.Drawing.Size(490, 48),
                TabIndex = 0,
                TextAlign = ContentAlignment.MiddleLeft
            };
        }

        public static FlowLayoutPanel getNewFlowLayout(FlowDirection flowDirection, int xLocation = 0, int yLocation = 0)
        {
            return new FlowLayoutPanel()
            {
                AutoSize = true,
                FlowDirection = flowDirection,
                Location = new Point(xLocation, yLocation)
            };
        }

        public static Button getNewImageButton(string name, Image image, int width = 30, int height = 30,
                                               int xLocation = 8, int yLocation = 13)
        {
            return new Button()
            {
                FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                Image = image,
                ImageAlign = System.Drawing.ContentAlignment.BottomRight,
                Location = new System.Drawing.Point(xLocation, yLocation),
                Name = name,
                Size = new System.Drawing.Size(width, height),
                TabIndex = 49,
                UseVisualStyleBackColor = true,
                FlatAppearance = { BorderSize = 0 }
            };
        }

        public static AuRadioButtonsContainer getNewRadioButtonsContainer(string name, int columnCount,
                                                    Color? borderColor = null, int width = 0)
        {
            return new AuRadioButtonsContainer(name, columnCount, borderColor, width)
            {
                Name = name
            };
        }

        public static TextBox getNewTextBox(string name, int xLocation = 0, int yLocation = 0, int height = 50)
        {
            return new TextBox()
            {
                BackColor = Color.White,
                Location = new Point(xLocation, yLocation),
                Margin = new Padding(5),
                Multiline = true,
                Name = name,
                ScrollBars = ScrollBars.Both,
                Size = new System.Drawing.Size(435, height),
            };
        }

        internal static DateTimePicker addTimePicker(AuCheckBoxGroupBox control, bool withClock = false)
        {
            DateTimePicker result = new DateTimePicker();
            if (withClock)
            {
                // The custom format is used only when withClock is true; otherwise the picker
                // keeps its default format. Every picker gets the same Name "_TIMEPICKER", so a
                // lookup by Name cannot tell two of them apart.
                result.Format = DateTimePickerFormat.Custom;
                result.CustomFormat = "dddd, dd.MM.yyyy - HH:mm";
            }
            result.Name = "_TIMEPICKER";
            control.addControl(result, true, true);
            return result;
        }

        /// <summary>
        /// Shared by the plain, id and operation-mode radio buttons. The checked state is set
        /// before the handler is attached, so restoring a saved selection does not invoke the new
        /// handler.
        /// </summary>
        private static Control initializeRadioButton(IAuAutoOrganizing control, RadioButton radioButton,
                                                     string name, EventHandler newHandler = null,
                                                     bool? isSelectecd = null)
        {

            radioButton.Text = Languages.getString(name);
            radioButton.Name = name;
            if (isSelectecd != null)
            {
                radioButton.Checked = (bool)isSelectecd;
            }
            if (newHandler != null)
            {
                radioButton.CheckedChanged += newHandler;
            }
            control.addControl(radioButton, true, true);
            return radioButton;
        }
    }
}
