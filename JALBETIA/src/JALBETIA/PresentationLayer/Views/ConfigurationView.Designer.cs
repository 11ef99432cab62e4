using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace JALBETIA.PresentationLayer.Views
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    public class ConfigurationView
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ConfigurationView()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("JALBETIA.PresentationLayer.Views.ConfigurationView",
                                                      typeof(ConfigurationView).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static Point menuStrip1_TrayLocation
        {
            get
            {
                return (Point)ResourceManager.GetObject("menuStrip1.TrayLocation", resourceCulture);
            }
        }

        public static Point mPageSetupDialog1_TrayLocation
        {
            get
            {
                return (Point)ResourceManager.GetObject("mPageSetupDialog1.TrayLocation", resourceCulture);
            }
        }

        public static Point mPrintDialog1_TrayLocation
        {
            get
            {
                return (Point)ResourceManager.GetObject("mPrintDialog1.TrayLocation", resourceCulture);
            }
        }

        public static Point mPrintDocument1_TrayLocation
        {
            get
            {
                return (Point)ResourceManager.GetObject("mPrintDocument1.TrayLocation", resourceCulture);
            }
        }

        public static Point statusStrip1_TrayLocation
        {
            get
            {
                return (Point)ResourceManager.GetObject("statusStrip1.TrayLocation", resourceCulture);
            }
        }
    }
}
