/*
 * A list entry for one event group. It holds the group's model and a controller that may be shared
 * with other entries. Requesting the view first points the controller at this entry's model, so
 * the returned view shows this group.
 */
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuListViewItem : ListViewItem
    {
        private EventGroupController mEventGroupController;
        private EventGroupModel mEventGroupModel;

        public AuListViewItem(EventGroupController eventGroupController, EventGroupModel model)
            : base()
        {
            mEventGroupModel = model;
            mEventGroupController = eventGroupController;

            this.Text = model.name;
            // Name doubles as the ListView item key, so lookups by key find the entry by group
            // name.
            this.Name = model.name;
        }

        public EventGroupController eventGroupController
        {
            get
            {
                return mEventGroupController;
            }
        }

        public EventGroupModel eventGroupModel
        {
            get
            {
                return mEventGroupModel;
            }
        }

        /// <summary>
        /// Each call switches the controller's model to this entry's model before returning its
        /// view, so order matters when entries share a controller.
        /// </summary>
        public UserControl getView()
        {
            mEventGroupController.changeModel(mEventGroupModel);
            return mEventGroupController.view;
        }

        public void setEventGroupNames(string newName)
        {
            this.mEventGroupController.setEventGoupName(newName);
        }
    }
}
