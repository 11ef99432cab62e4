/*
 * A Windows Forms button that holds a module model and a module type, exposing the model read-only
 * and the type read-write, and showing its type name when rendered as text.
 */
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Models.Modules;
using static JALBETIA.ManagerLayer.Models.Modules.StandardModuleModel;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    class AuModuleButton : Button
    {
        private StandardModuleModel mModuleModel;
        private ModuleType mModuleType;

        public StandardModuleModel moduleModel
        {
            get
            {
                return mModuleModel;
            }
        }

        /// <summary>
        /// Setting this changes what ToString returns, so the button's later text renderings show
        /// the new type name.
        /// </summary>
        public StandardModuleModel.ModuleType moduleType
        {
            get
            {
                return mModuleType;
            }
            set
            {
                mModuleType = value;
            }
        }

        /// <summary>
        /// Shows the module type name wherever the button is rendered as text.
        /// </summary>
        public override string ToString()
        {
            return mModuleType.ToString();
        }
    }
}
