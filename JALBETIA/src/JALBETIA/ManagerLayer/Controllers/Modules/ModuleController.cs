/*
 * Binds one module model to a view picked by the model's module type and relays that view's
 * events. changeModel is the entry point: it disposes the previous view, builds the new one
 * through addView, fills it from the model, hooks up the monitoring and button handlers, and
 * starts live-data updates for the model's CAN id and module id. Edits in monitored controls are
 * written back into the model under their MODULE key. Button clicks are passed to every handler
 * registered through addEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.ConfigItems;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Views.Modules;
using JALBETIA.PresentationLayer.Views.Modules.CM_SM;
using JALBETIA.PresentationLayer.Views.Modules.DM_DMX_IDM;
using JALBETIA.PresentationLayer.Views.Modules.KNX;
using JALBETIA.PresentationLayer.Views.Modules.MM;
using JALBETIA.PresentationLayer.Views.Modules.PM;
using JALBETIA.PresentationLayer.Views.Modules.RM;
using JALBETIA.PresentationLayer.Views.Modules.TTM;
using JALBETIA.PresentationLayer.Views.Modules.WM;

namespace JALBETIA.ManagerLayer.Controllers.Modules
{
    public class ModuleController
    {
        #region Fields

        StandardModuleModel mModel;
        StandardModuleView mView;

        /// <summary>
        /// Handlers registered by addEventHandler, called in registration order on each button
        /// click; nothing removes or deduplicates them.
        /// </summary>
        List<EventHandler> mEventHandler = new List<EventHandler>();
        #endregion

        #region Constructors

        public ModuleController()
        {

        }
        #endregion

        #region Propertys

        /// <summary>
        /// Returns 0 until changeModel has set a model.
        /// </summary>
        public byte id
        {
            get {
                if(mModel == null)
                    return 0;
                return mModel.id;
            }
        }

        public StandardModuleModel model
        {
            get {
                return mModel;
            }
        }

        /// <summary>
        /// NONE until changeModel has set a model.
        /// </summary>
        public StandardModuleModel.ModuleType moduleType
        {
            get {
                if(mModel == null)
                    return StandardModuleModel.ModuleType.NONE;
                return mModel.type;
            }
        }

        public StandardModuleView view
        {
            get {
                return mView;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The old view is disposed before it is replaced, and the new model is stored before
        /// addView because addView reads mModel.id and mModel.liveValues. model must not be null,
        /// since its type is read right away.
        /// </summary>
        public void changeModel(StandardModuleModel model)
        {
            if(mView != null)
                mView.Dispose();
            mView = null;
            mModel = model;
            addView(model.type);
            // addView leaves mView null for a type it has no view for; the model is still kept,
            // but no values, handlers or live updates are set up.
            if(mView == null)
                return;
            mView.setValues(model);
            mView.licenseCheck();
            mView.addMonitoringEventHandler(monitoringEventHandler);
            mView.addButtonHandler(buttonClickedHandler);
            // Live data is requested by the CAN id and module id of the model just stored.
            mView.startLiveDataUpdater(mModel.canId, mModel.id);
        }

        /// <summary>
        /// CM/SM and DM/DMX share a view class each. An unlisted type returns before initializeUi
        /// with no view, so no module view is shown.
        /// </summary>
        private void addView(StandardModuleModel.ModuleType type)
        {
            switch(type)
            {
                case StandardModuleModel.ModuleType.PM:
                    mView = new PowerModuleView();
                    break;
                case StandardModuleModel.ModuleType.CM:
                case StandardModuleModel.ModuleType.SM:
                    mView = new SensorModuleView();
                    break;
                case StandardModuleModel.ModuleType.DMX:
                case StandardModuleModel.ModuleType.DM:
                    mView = new DriveModuleView();
                    break;
                case StandardModuleModel.ModuleType.IDM:
                    mView = new IntelligentDriveModuleView();
                    break;
                case StandardModuleModel.ModuleType.RM6:
                    mView = new RelaisModuleView();
                    break;
                case StandardModuleModel.ModuleType.IMK:
                    mView = new KNXModuleView(false);
                    break;
                case StandardModuleModel.ModuleType.WM:
                    mView = new WeatherModuleView();
                    break;
                case StandardModuleModel.ModuleType.TTM:
                    mView = new TipTronicModuleView();
                    break;
                case StandardModuleModel.ModuleType.MM:
                    mView = new MetaModuleView();
                    break;
                default:
                    mView = null;
                    return;
            }

            // initializeUi gets the module id and the model's live values, so mModel must already
            // be assigned.
            mView.initializeUi(this.mModel.id, mModel.liveValues);
        }

        internal void addEventHandler(EventHandler handler)
        {
            mEventHandler.Add(handler);
        }

        public void setViewValue(MODULE type, object value)
        {
            // Control.Invoke runs setValue on the thread that owns the view and waits for it;
            // mView must exist, so this needs a prior changeModel with a listed type.
            mView.Invoke((MethodInvoker)delegate { mView.setValue(type, value); });
        }

        private void buttonClickedHandler(object sender, EventArgs e)
        {
            // Only AuButton senders are forwarded, since the button's Event value goes into the
            // event args.
            AuButton button = sender as AuButton;
            if(button != null)
            {
                foreach(EventHandler handler in mEventHandler)
                {
                    if(handler != null)
                        handler.Invoke(mView, new ModuleEventArgs(button.Event, mModel));
                }
            }
        }

        private void monitoringEventHandler(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if(control != null)
            {
                // Finds the MODULE key the changed control is registered under; a control absent
                // from CommonValuesUiElements changes nothing.
                foreach(KeyValuePair<MODULE, Control> pair in mView.CommonValuesUiElements)
                {
                    if(control.Equals(pair.Value))
                    {
                        // The value is read back from the view by key, not from the control, and
                        // the search stops at the first match.
                        this.model.set(pair.Key, mView.getControlValueContext(pair.Key));
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
