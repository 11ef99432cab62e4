/*
 * A radio button that carries an integer id, fixed at construction, so handlers can tell which
 * option was picked.
 */
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuIdRadioButton : RadioButton
    {
        private int mId;

        public AuIdRadioButton(int id)
        {
            mId = id;
        }

        public int id
        {
            get { return mId; }
        }
    }
}
