/*
 * A tab page that shows the event groups of one control unit, identified by a single CAN id. The
 * constructor builds a controller for that id and hooks the inherited rename handler into it. It
 * then builds the inherited UI and lists one item for each model passed in.
 * checkModelsWithoutSensorActors walks the listed items and returns the names of groups that, by
 * type-specific tests, have nothing assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer;
using JALBETIA.PresentationLayer.CustomUiElements;
using AUO = JALBETIA.ManagerLayer.Controllers.EventGroups.EventGroupController;

namespace JALBETIA.PresentationLayer
{
    public class EventGroupContainer : EventGroupContainerBase
    {
        /// <summary>
        /// CAN id of the control unit shown on this page, exposed read-only through canId.
        /// </summary>
        private byte mCanId;

        /// <summary>
        /// This constructor will be only called, if it should display a EventGroup of it's parent
        /// ControllUnit. So all Information can be as well loaded from the parent ControloUnit
        /// </summary>
        public EventGroupContainer(AUO.Type type, byte canId, string name,
                                   List<EventGroupModel> eventGroupModels)
                                   : base(name, type)
        {
            // mType must be set before initializeUI, which uses it for the header label's language
            // key and the button colours.
            this.mType = type;
            this.mCanId = canId;

            // The controller receives a one-element id list holding only this page's CAN id.
            this.mEventGroupController = new AUO(new List<byte>() { mCanId });
            this.mEventGroupController.setRenameButtonHandler(new MouseEventHandler
                                                              (onEventGroupNameEditButtonClick));
            // initializeUI creates mListView, so items can only be added after this call.
            initializeUI();
            this.AutoScroll = true;
            // Every model passed in is listed, with no filtering by type.
            foreach (EventGroupModel eventModel in eventGroupModels)
            {
                this.mListView.Items.Add(new AuListViewItem(mEventGroupController, eventModel));
            }
        }

        public byte canId { get { return mCanId; } }

        public override List<string> checkModelsWithoutSensorActors()
        {
            List<string> listOfGroupsWithoutSensorActors = new List<string>();

            foreach (object listViewItem in this.mListView.Items)
            {
                AuListViewItem currentListItem = listViewItem as AuListViewItem;

                // Non-TIME groups are reported when they have neither actors nor sensors. TIME
                // groups are reported when they have no affected days or no timed group.
                if (currentListItem.eventGroupModel.type != AUO.Type.TIME)
                {
                    if(currentListItem != null && currentListItem.eventGroupModel.actors.Count == 0 &&
                        currentListItem.eventGroupModel.sensors.Count == 0)
                    {
                        listOfGroupsWithoutSensorActors.Add(currentListItem.eventGroupModel.name);
                    }
                }
                else if (currentListItem != null &&
                         ((EventGroupModel.Time)currentListItem.eventGroupModel).affectedDays.Count == 0 ||
                        ((EventGroupModel.Time)currentListItem.eventGroupModel).timedGroup == null)
                {
                    listOfGroupsWithoutSensorActors.Add(currentListItem.eventGroupModel.name);
                }
            }
            return listOfGroupsWithoutSensorActors;
        }
    }
}
