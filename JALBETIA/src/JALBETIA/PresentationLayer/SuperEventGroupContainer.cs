/*
 * A tab page that lists the super groups of one event type across several control units. The
 * controller is built from the whole CAN id list and given the inherited rename handler. The list
 * holds only models that match the page's type and are flagged as super groups.
 * checkModelsWithoutSensorActors returns the names of listed groups that have neither sensors nor
 * actors.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AUO = JALBETIA.ManagerLayer.Controllers.EventGroups.EventGroupController;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.ManagerLayer;

namespace JALBETIA.PresentationLayer
{
    public class SuperEventGroupContainer : EventGroupContainerBase
    {
        public SuperEventGroupContainer(AUO.Type type, List<byte> canIds,
                                        string name, List<EventGroupModel> eventGroupModels)
                                        : base(name, type)
        {
            this.AutoScroll = true;
            initializeUI();
            mEventGroupController = new AUO(canIds);
            mEventGroupController.setRenameButtonHandler(new MouseEventHandler
                                                         (onEventGroupNameEditButtonClick));

            foreach (EventGroupModel eventModel in eventGroupModels)
            {
                // Models of another type, or not flagged as super groups, are left out of the
                // list.
                if (eventModel.type == type && eventModel.isSuperGroup)
                {
                    this.mListView.Items.Add(new AuListViewItem(mEventGroupController, eventModel));

                }
            }
        }

        public override List<string> checkModelsWithoutSensorActors()
        {
            List<string> listOfGroupsWithoutSensorActors = new List<string>();

            foreach (object listViewItem in this.mListView.Items)
            {
                AuListViewItem currentListItem = listViewItem as AuListViewItem;

                // The same sensor and actor test applies to every type here, TIME included, with
                // no check of affected days or timed group.
                if (currentListItem != null && currentListItem.eventGroupModel.sensors.Count == 0 &&
                    currentListItem.eventGroupModel.actors.Count == 0)
                {
                    listOfGroupsWithoutSensorActors.Add(currentListItem.eventGroupModel.name);
                }
            }
            return listOfGroupsWithoutSensorActors;
        }
    }
}
