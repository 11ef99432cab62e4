/*
 * Provides a shared palette of public static colors built from fixed RGB values, plus an enum
 * naming ten abstract color roles. The fields are mutable statics, so assigning one changes what
 * every later reader gets. Several entries share a value: ButtonColor, easyrendererColor,
 * primaryColor and weatherColor are all (7, 105, 179), and secondaryColor equals
 * weatherColorLight.
 */
using System.Drawing;

namespace JALBETIA.PresentationLayer.Gui
{
    public class AuColors
    {
        public static Color alarmColor = Color.FromArgb(253, 254, 151);
        public static Color alarmColorLight = Color.FromArgb(254, 255, 213);
        public static Color ButtonColor = Color.FromArgb(7, 105, 179);
        public static Color easyrendererColor = Color.FromArgb(7, 105, 179);
        public static Color primaryColor = Color.FromArgb(7, 105, 179);
        public static Color rwaColor = Color.FromArgb(214, 3, 110);
        public static Color rwaColorLight = Color.FromArgb(238, 156, 198);
        public static Color secondaryColor = Color.FromArgb(157, 196, 225);
        public static Color tabback = Color.FromArgb(153, 153, 153);
        public static Color timeColor = Color.FromArgb(100, 99, 99);
        public static Color timeColorLight = Color.FromArgb(194, 193, 193);
        public static Color ventColor = Color.FromArgb(0, 157, 148);
        public static Color ventColorLight = Color.FromArgb(155, 216, 213);
        public static Color weatherColor = Color.FromArgb(7, 105, 179);
        public static Color weatherColorLight = Color.FromArgb(157, 196, 225);
        public static Color white = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Numbers ten color roles 0 to 9; nothing in this class maps a member to one of the fields
        /// above, so any lookup built on it must be kept in step by hand.
        /// </summary>
        public enum Abstract
        {
            PRIMARY_COLOR = 0,
            SECONDARY_COLOR = 1,
            RWA_COLOR = 2,
            RWA_COLOR_LIGHT = 3,
            VENT_COLOR = 4,
            VENT_COLOR_LIGHT = 5,
            TIME_COLOR = 6,
            TIME_COLOR_LIGHT = 7,
            BUTTON_COLOR = 8,
            WHITE = 9
        }
    }
}
