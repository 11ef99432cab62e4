using JALBETIA.ManagerLayer.Controllers.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using System;
using System.Windows.Forms;


namespace JALBETIA.PresentationLayer.Gui
{
    /// <summary>
    /// Base for module controls. UI events are handed to the direct parent only when that parent
    /// implements IAuControlEventHandler.
    /// </summary>
    public abstract class AuModuleRepresentationBase : Control, IAuControlEventHandler
    {

        protected Byte mCanId;
        protected bool mIsSelected;
        protected ModuleController mModuleController;
        protected Byte mModuleId;

        public byte canId
        {
            get { return mCanId; }
        }

        public bool isSelected
        {
            get { return mIsSelected; }
        }

        public ModuleController moduleController
        {
            get { return mModuleController; }
        }

        public Byte moduleId
        {
            get { return mModuleId; }
        }

        public abstract void deselect();

        public new event MouseEventHandler MouseClick
        {
            add
            {
                base.MouseClick += value;       //To notice that it is passed through the type
                // Children are hooked only when a handler is added, so child controls added
                // afterwards do not forward clicks.
                routeChildEvents(Controls);     //And through all child controls
            }

            remove
            {
                base.MouseClick -= value;
            }
        }

        /// <summary>
        /// Only the immediate parent is tried. If it does not handle events, the event is dropped
        /// after a console message.
        /// </summary>
        public void eventHappend(AuEvents.UiEvents eventType, object sender)
        {
            if (
                this.Parent != null &&
                this.Parent is IAuControlEventHandler
            )
            {
                ((IAuControlEventHandler)this.Parent).eventHappend(eventType, sender);
                return;
            }

            Console.WriteLine("UI-ControlEvent not passed!!!!");
        }

        public abstract void setSelected();

        public abstract void upDateName();

        private void routeChildEvents(ControlCollection controls)
        {
            foreach (Control comp in controls)
            {

                // Only leaf controls get the handler. Clicks on a container's own area are not
                // forwarded.
                if (comp.Controls.Count > 0)
                {
                    routeChildEvents(comp.Controls);
                    continue;
                }

                comp.MouseClick -= routeEvent;
                comp.MouseClick += routeEvent;
            }
        }

        private void routeEvent(object sender, MouseEventArgs e)
        {
            // Raises this control's MouseClick with the child's arguments, so the location is
            // relative to the child.
            this.OnMouseClick(e);
        }


    }
}
