namespace JALBETIAFirmware
{
    using System;
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Von der Klasse "StronglyTypedResourceBuilder" im Tool "ResGen" unter Verwendung von Dateien "Resourcen.resx" erstellt.
    // Zum Hinzufügen oder Entfernen eines Members muss die ".resx"-Datei bearbeitet und dann "ResGen"
    // mit den Dateien "Resourcen.Designer.cs" und "Resourcen.resx" erneut  ausgeführt werden.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resourcen
    {
        /// <summary>
        /// Created lazily on first access to ResourceManager and reused afterwards. There is no
        /// locking, so two threads may each build one, which leaves only a redundant instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null until set, and the properties below pass it to GetObject, so lookups use the
        /// thread's CurrentUICulture. Firmware.cs enumerates with CurrentUICulture directly and
        /// ignores this value.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resourcen()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // The name must match the embedded .resources name made from the namespace and
                    // "Resourcen". If it differs, every lookup fails with
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JALBETIAFirmware.Resourcen", typeof(Resourcen).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenlookupvorgänge, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Changes the culture for all properties below in every thread, because the field
                // is static.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _1_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_1_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _1_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_1_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _10_hex
        {
            // Type 10 has a flash image but no EEPROM entry, so initializeFirmware leaves the
            // EEPROM ref as passed in.
            get
            {
                return ((byte[])(ResourceManager.GetObject("_10_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _100_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_100_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _100_hex
        {
            // CCC is 100. getAvailableFirmwareInfo names it explicitly and parses it into a 32 KB
            // image.
            get
            {
                return ((byte[])(ResourceManager.GetObject("_100_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _2_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_2_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _2_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_2_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _22_hex
        {
            // 22 equals ModuleType.CM (0x16). It lies outside the 7-21 range in
            // getAvailableFirmwareInfo, so it is read through the ELF-or-10 KB HEX path.
            get
            {
                return ((byte[])(ResourceManager.GetObject("_22_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _3_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_3_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _3_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_3_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _4_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_4_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _4_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_4_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _5_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_5_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _5_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_5_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _6_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_6_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _6_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_6_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _7_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_7_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _7_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_7_hex", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _8_eep
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_8_eep", resourceCulture)));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Byte[].
        /// </summary>
        public static byte[] _8_hex
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("_8_hex", resourceCulture)));
            }
        }
    }
}
