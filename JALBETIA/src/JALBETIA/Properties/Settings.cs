namespace JALBETIA.Properties
{
    using System.Configuration;

    /// <summary>
    /// Settings of the program: the language is kept between starts.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Culture name chosen in the language menu, empty for the system language.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get
            {
                return (string)this["Language"];
            }
            set
            {
                this["Language"] = value;
            }
        }

        /// <summary>
        /// Base address of the update server, read from the program's .config file.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://www.vendor-updates.example/EMB8000_6/")]
        public string UpdateServer
        {
            get
            {
                return (string)this["UpdateServer"];
            }
        }
    }
}
