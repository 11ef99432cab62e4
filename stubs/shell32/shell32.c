/* Stand-in for shell32.dll on Linux (built into libshell32.so, mapped in JALBETIA.exe.config):
 * SHGetSpecialFolderPath, called by SerialCode.GetCsidlValue. For each CSIDL the program asks for
 * it answers the folder that the same Environment.SpecialFolder means to Mono on this machine:
 * CSIDL_PERSONAL (MyDocuments) is $HOME, CSIDL_COMMON_APPDATA is /usr/share. Other CSIDLs fail. */
#include <stdlib.h>
#include <string.h>

#define MAX_PATH 260
#define CSIDL_PERSONAL 0x0005
#define CSIDL_COMMON_APPDATA 0x0023

int SHGetSpecialFolderPath(void *hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
    const char *folder = NULL;
    (void)hwndOwner;
    (void)fCreate;
    if (nFolder == CSIDL_PERSONAL)
        folder = getenv("HOME");
    else if (nFolder == CSIDL_COMMON_APPDATA)
        folder = "/usr/share";
    if (folder == NULL || strlen(folder) >= MAX_PATH)
        return 0;
    strcpy(lpszPath, folder);
    return 1;
}
