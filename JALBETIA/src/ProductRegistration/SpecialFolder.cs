/*
 * Maps special folder names to integer identifiers; Personal and MyDocuments share 0x0005, so
 * converting 5 back to a name may yield either one.
 */
namespace ProductRegistration
{
    public enum SpecialFolder : int
    {        
        Desktop = 0x0000,
        Programs = 0x0002,
        Personal = 0x0005,
        /// <summary>
        /// Alias of Personal: both names parse to the same value and compare equal.
        /// </summary>
        MyDocuments = 0x0005,
        Favorites = 0x0006,
        Startup = 0x0007,
        Recent = 0x0008,
        SendTo = 0x0009,
        StartMenu = 0x000B,    
        MyComputer = 0x0011,       
        DesktopDirectory = 0x0010,
        Templates = 0x0015,
        ApplicationData = 0x001a,
        LocalApplicationData = 0x001c,
        InternetCache = 0x0020,
        Cookies = 0x0021,
        History = 0x0022,
        CommonApplicationData = 0x0023,
        System = 0x0025,
        ProgramFiles = 0x0026,
        MyPictures = 0x0027,
        CommonProgramFiles = 0x002b,
        MyMusic = 0x000d,
    }
}
