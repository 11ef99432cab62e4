/*
 * A panel that stacks module entries in groups and manages which entry is selected. Clicks from
 * entries come back through clickOnMe: it deselects the others, loads the module model into the
 * entry's controller and shows its view in the configuration view. A right click also opens the
 * entry's context menu. UI events are passed up to the nearest parent that handles them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer;
using JALBETIA.ManagerLayer.Controllers.Modules;
using JALBETIA.ManagerLayer.Models.Modules;

using JALBETIA.PresentationLayer.Gui;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
   class AuModuleWrapper : Panel , IAuControlEventHandler
    {
        /// <summary>
        /// Number of groups added since the last clear. Each group adds 15 pixels of vertical gap.
        /// </summary>
        private int mJalbeTiaCount = 0;
        private ConfigurationView mParent;

        public AuModuleWrapper(ConfigurationView parent)
            : base()
        {
            mParent = parent;
        }

        /// <summary>
        /// Sender must be a module entry; with isJalbeTia it must be a control-unit start entry,
        /// otherwise a plain module entry.
        /// </summary>
        public void clickOnMe(object sender, MouseEventArgs args, bool isJalbeTia = false)
        {
            // A left click on an entry that is already selected does nothing. A right click always
            // reselects and opens the menu.
            if (!((AuModuleRepresentationBase)sender).isSelected || args.Button == MouseButtons.Right)
            {
                deselectModules();

                ((AuModuleRepresentationBase)sender).setSelected();

                MouseEventArgs mouseArgs = ((MouseEventArgs)args);

                if (mouseArgs.Button == MouseButtons.Left)
                {
                    AuModuleRepresentationBase module = (AuModuleRepresentationBase)sender;
                    if (module != null)
                    {
                        module.moduleController.changeModel(ModuleManager.getInstance().getModuleModel(module.canId, module.moduleId));

                        mParent.showContent(module.moduleController.view);
                    }
                }
                else if (mouseArgs.Button == MouseButtons.Right)
                {
                    AuModuleRepresentationBase module = (AuModuleRepresentationBase)sender;
                    if (module != null)
                    {
                        module.moduleController.changeModel(ModuleManager.getInstance().getModuleModel(module.canId, module.moduleId));

                        mParent.showContent(module.moduleController.view);
                    }

                    if (isJalbeTia)
                    {
                        ((AuJalbeTiaStartRepresentation)sender).mModulContextMenu.Show(this, new Point(mouseArgs.X, mouseArgs.Y));
                    }
                    else
                    {
                        ((AuModuleRepresentation)sender).mModulContextMenu.Show(this, new Point(mouseArgs.X, mouseArgs.Y));
                    }
                }

                // Moves focus away from the entry to the parent.
                this.Parent.Focus();
            }
        }

        public void deselectModules()
        {
            foreach (Control m in this.Controls)
            {
                if (m is AuModuleRepresentationBase)
                {
                    ((AuModuleRepresentationBase)m).deselect();
                }
            }
        }

        /// <summary>
        /// Forwards the event one level up. If the parent does not handle events, it is only logged
        /// to the console.
        /// </summary>
        public void eventHappend(AuEvents.UiEvents eventType, object sender)
        {
            if (Parent != null && Parent is IAuControlEventHandler)
            {
                ((IAuControlEventHandler)Parent).eventHappend(eventType, sender);
            }
            else
            {
                Console.WriteLine("UI-ControlEvent not passed!!!!");
            }
        }

        //Control Inside
        public void mName_MouseClick(object sender, MouseEventArgs e, bool isJalbeTia = false)
        {
            clickOnMe(sender, e, isJalbeTia);
        }

        /// <summary>
        /// A double click is handled as a left click first, so the entry is selected and its view
        /// shown before its text box is activated.
        /// </summary>
        public void mName_MouseDoubleClick(object sender, bool isJalbeTia = false)
        {
            clickOnMe(sender, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), isJalbeTia);

            if (isJalbeTia)
            {
                ((AuJalbeTiaStartRepresentation)sender).activateTextBox();
            }
            else
            {
                ((AuModuleRepresentation)sender).activateTextBox();
            }
        }

        internal void addJalbeTia(List<StandardModuleModel> modules, ModuleController controller)
        {
            // The count is increased before the entries are placed, so the group's own gap is
            // already included in their positions.
            mJalbeTiaCount++;

            foreach (StandardModuleModel model in modules)
            {
                AuModuleRepresentationBase module;
                // A model with id 66 becomes the start entry and must be a MetaModule for the cast
                // to succeed.
                if (model.id == 66)
                {
                    module = new AuJalbeTiaStartRepresentation(controller, ((MetaModule)model).name, model.canId, model.id, this);
                }
                else
                {
                    module = new AuModuleRepresentation(controller, model.canId, model.id, model.type, model.name, this);
                }

                addNewModule(module);
            }
            // Every group is closed by an end entry, which also takes a 30-pixel slot.
            addNewModule(new AuJalbeTiaEndRepresentation());
        }

        /// <summary>
        /// Resetting the count restarts the offsets for the next groups added.
        /// </summary>
        internal void clear()
        {
            this.Controls.Clear();
            mJalbeTiaCount = 0;
        }

        private void addNewModule(AuModuleRepresentationBase module)
        {
            // Example: in the first group, entries land at y = 15, 45 and 75. After those three
            // entries and the end entry (four controls), the second group's first entry lands at
            // 4*30 + 2*15 = 150.
            module.Location = new Point(0, this.Controls.Count * 30 + 15 * mJalbeTiaCount);
            this.Controls.Add(module);

            module.Enabled = true;
        }
    }
}
