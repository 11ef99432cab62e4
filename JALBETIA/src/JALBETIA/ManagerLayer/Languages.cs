/*
 * Localizes the WinForms UI from the embedded strings resource. LANGUAGES pairs each selectable
 * culture code with its display name. changeLanguage walks a control tree and sets each control's
 * Text from the resource entry named after that control, and getString serves single keys for
 * message text.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace JALBETIA.ManagerLayer
{
    public class Languages
    {
        public static Dictionary<string, string> LANGUAGES = new Dictionary<string, string>
        {
            { "en-GB"  ,"English" },
            { "de-DE"  ,"Deutsch" },
            { "zh-CN"  ,"中国的" },
            { "pl-PL"  ,"Polski" },
        };
        private static ResourceManager RESOURCEMANAGER = new ResourceManager("JALBETIA.Resources.Languages.strings", Assembly.GetExecutingAssembly());

        public static void changeLanguage(Control control)
        {
            foreach (Control childControl in control.Controls)
            {
                changeLanguage(childControl);
            }

            // The lookup uses the current UI culture, and children are handled before their
            // parent; a control with no entry keeps its existing Text.
            var value = RESOURCEMANAGER.GetString(control.Name);

            if (value != null)
            {
                control.Text = value;
            }
        }

        public static string getString(string key)
        {
            var value = RESOURCEMANAGER.GetString(key);
            return value ?? "";
        }
    }
}
