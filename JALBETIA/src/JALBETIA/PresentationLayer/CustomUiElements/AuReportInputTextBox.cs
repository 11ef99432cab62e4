using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    /// <summary>
    /// Input field of the report form; its type says which report entry it holds.
    /// </summary>
    public class AuReportInputTextBox : TextBox
    {
        /// <summary>
        /// The report prints the entries in this order, and each name with a leading underscore is
        /// its language key.
        /// </summary>
        public enum Type
        {
            CUSTOMER_NAME,
            CUSTOMER_ADDRESS,
            CUSTOMER_LOCATION,
            CUSTOMER_PHONE_NUMBER,
            CUSTOMER_ORDER_NUMBER,
            CREATOR_NAME,
            CREATOR_ADDRESS,
            CREATOR_LOCATION,
            CREATOR_PHONE_NUMBER,
            CREATOR_ORDER_NUMBER,
            OBJECT_ADDRESS,
            OBJECT_LOCATION,
            OBJECT_CONTACT,
            OBJECT_PHONE_NUMBER,
            LAST_SERVICE_DATE,
            LAST_SERVICE_CREATOR
        }

        private Type mType;

        public Type type
        {
            get { return mType; }
            set { mType = value; }
        }
    }
}
