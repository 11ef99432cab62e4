/* Stand-in for the advapi32.dll token calls that CheckDownloadableUpdates.IsProcessElevated makes
 * (built into libadvapi32.so, mapped in JALBETIA.exe.config, which also maps kernel32's CloseHandle
 * here for these tokens). A token holds the effective user of the current process; TokenElevation
 * answers elevated when that user is root. */
#include <errno.h>
#include <stdlib.h>
#include <unistd.h>

#define TokenElevation 20

typedef struct { uid_t euid; } Token;

int OpenProcessToken(void *process, unsigned int desiredAccess, void **token)
{
    Token *t = malloc(sizeof(Token));
    (void)process;
    (void)desiredAccess;
    if (t == NULL) {
        errno = ENOMEM;
        return 0;
    }
    t->euid = geteuid();
    *token = t;
    return 1;
}

int GetTokenInformation(void *token, int infoClass, void *info, int infoLength, int *returnLength)
{
    *returnLength = sizeof(int);
    if (token == NULL || infoClass != TokenElevation || infoLength < (int)sizeof(int)) {
        errno = EINVAL;
        return 0;
    }
    *(int *)info = ((Token *)token)->euid == 0;
    return 1;
}

int CloseHandle(void *handle)
{
    free(handle);
    return 1;
}
