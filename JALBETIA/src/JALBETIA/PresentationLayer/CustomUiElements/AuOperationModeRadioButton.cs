/*
 * A radio button tagged with one of four operation modes, fixed at construction.
 */
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuOperationModeRadioButton : RadioButton
    {
        //Welcher OperationMode
        private Type mType;

        /// <summary>
        /// Explicit values 0 to 3 keep each mode's number fixed.
        /// </summary>
        public enum Type
        {
            STANDARD = 0,
            MAGNET = 1,
            PRESSURE_GAS = 2,
            TIPTRONIC = 3
        }

        public AuOperationModeRadioButton(AuOperationModeRadioButton.Type type)
        {
            mType = type;
        }

        public AuOperationModeRadioButton.Type type
        {
            get { return mType; }
        }
    }
}
