using System;

namespace JALBETIA.PresentationLayer.Views.Modules
{
    /// <summary>
    /// Contains information about events that originate from the module user control
    /// </summary>
    class ModuleEventArgs : EventArgs
    {
        #region fieldsPrivate

        /// <summary>
        /// Set only by the constructor and never reassigned, so a handler always sees the event
        /// type that was raised with this object.
        /// </summary>
        private AuEvents.UiEvents mUiEent;
        private ManagerLayer.Models.Modules.StandardModuleModel mModel;
        #endregion
        /// <summary>
        /// Constructor of a module args object
        /// </summary>
        /// <param name="uiEvent">The event type that has occured</param>
        /// <param name="model">The data related to the event and the module</param>
        public ModuleEventArgs(AuEvents.UiEvents uiEvent, ManagerLayer.Models.Modules.StandardModuleModel model)
        {
            mUiEent = uiEvent;
            // The model is stored as passed, with no null check and no copy; a handler can get
            // null, and changes it makes to the model affect the sender's object.
            mModel = model;
        }

        #region propertiesPublic

        /// <summary>
        /// Gets the type of event that has ccoured on the related module user control
        /// </summary>
        public AuEvents.UiEvents uiEvent
        {
            get
            {
                return mUiEent;
            }
        }
        /// <summary>
        /// Gets the data related to the event that has occured on the module user control
        /// </summary>
        public ManagerLayer.Models.Modules.StandardModuleModel model
        {
            // Returns the same model instance held by these args, not a snapshot.
            get
            {
                return mModel;
            }
        }
        #endregion
    }
}
