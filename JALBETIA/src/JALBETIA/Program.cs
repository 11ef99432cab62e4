using JALBETIA.ManagerLayer;
using JALBETIA.PresentationLayer.Dialogs;
using JALBETIA.Properties;
using PdfSharp.Fonts;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace JALBETIA
{
    public static class Program
    {
        /// <summary>
        /// Starts the main window; "prz" opens the production programming window and
        /// "maintenance" the maintenance window instead.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            if (!String.IsNullOrEmpty(Settings.Default.Language))
            {
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo(Settings.Default.Language);
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo(Settings.Default.Language);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The module and event group registries are single instances reached through
            // getInstance; they are made once, here at the start.
            if (ModuleManager.getInstance() == null)
                new ModuleManager();
            if (EventGroupManager.getInstance() == null)
                new EventGroupManager();

            string start = args.Length > 0 ? args[0].ToLowerInvariant() : "";
            if (start == "prz")
                Application.Run(new PRZModule());
            else if (start == "maintenance")
                Application.Run(new MainenanceMode());
            else
                new Configurator(false, false, true);
        }

        /// <summary>
        /// Returns the embedded text file of that name from the Resources folder.
        /// </summary>
        public static string GetResourceTextFile(string name)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("JALBETIA.Resources." + name))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
