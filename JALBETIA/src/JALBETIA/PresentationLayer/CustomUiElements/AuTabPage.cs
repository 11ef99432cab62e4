/*
 * A TabPage that carries an EventGroupController.Type and derives a fixed palette from it: primary
 * and secondary colors, plus text colors for the selected and deselected states. These are exposed
 * as read-only properties and are picked from AuColors once, in the constructor.
 */
using System.Drawing;
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.PresentationLayer.Gui;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
    public class AuTabPage : TabPage
    {
        protected Color mDeSelectedTextColor;
        protected Color mPrimaryColor;
        protected Color mSecondaryColor;
        protected Color mSelectedTextColor;
        protected EventGroupController.Type mType;

        /// <summary>
        /// A page created without a type gets NONE, and therefore the default palette.
        /// </summary>
        public AuTabPage()
        {
            mType = EventGroupController.Type.NONE;
            initializeColor();
        }

        public AuTabPage(string name, EventGroupController.Type type) : base(name)
        {
            // mType must be set before initializeColor runs, because that method switches on it;
            // nothing recomputes the colors if mType changes later.
            mType = type;
            initializeColor();
        }

        public Color deSelectedTextColor => mDeSelectedTextColor;

        public Color primaryColor => mPrimaryColor;

        public Color secondaryColor => mSecondaryColor;

        public Color selectedTextColor => mSelectedTextColor;

        public EventGroupController.Type type => mType;

        private void initializeColor()
        {
            // Every branch assigns all four colors, with black selected text and white deselected
            // text in each case. NONE and any unlisted type fall to the default branch, which uses
            // AuColors.primaryColor and AuColors.secondaryColor.
            switch (mType)
            {
                case EventGroupController.Type.SHEV:
                    mSecondaryColor = AuColors.rwaColorLight;
                    mPrimaryColor = AuColors.rwaColor;
                    mSelectedTextColor = Color.Black;
                    mDeSelectedTextColor = Color.White;
                    break;
                case EventGroupController.Type.VENT:
                    mSecondaryColor = AuColors.ventColor;
                    mPrimaryColor = AuColors.ventColorLight;
                    mSelectedTextColor = Color.Black;
                    mDeSelectedTextColor = Color.White;
                    break;
                case EventGroupController.Type.WEATHER:
                    mSecondaryColor = AuColors.weatherColorLight;
                    mPrimaryColor = AuColors.weatherColor;
                    mSelectedTextColor = Color.Black;
                    mDeSelectedTextColor = Color.White;
                    break;
                case EventGroupController.Type.TIME:
                    mSecondaryColor = AuColors.timeColorLight;
                    mPrimaryColor = AuColors.timeColorLight;
                    mSelectedTextColor = Color.Black;
                    mDeSelectedTextColor = Color.White;
                    break;
                default:
                    mSecondaryColor = AuColors.secondaryColor;
                    mPrimaryColor = AuColors.primaryColor;
                    mSelectedTextColor = Color.Black;
                    mDeSelectedTextColor = Color.White;
                    break;
            }
        }
    }
}
