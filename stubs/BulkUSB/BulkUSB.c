/* Stand-in for the native BulkUSB library (USB adapter of the control unit), loaded by Mono for
 * [DllImport("BulkUSB")] in BulkConnection.cs. It plays the units of one CAN bus, described by the
 * text file named in BULKUSB_UNIT (see example-unit.txt); what the program writes to them (the
 * configuration image, EEPROM, daylight-saving table, registers, clock, maintenance date, log) is
 * kept in "<unit file>.state". No unit file: no unit present. Build: gcc -shared -fPIC -O2. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define NCAN 64
#define NSLOT 67          /* module slots 0..64, 65 = PM, 66 = MM */
#define CFG_SIZE 32768    /* configuration image: 16384 words */
#define EE_SIZE 4096
#define DLS_SIZE 16       /* daylight-saving table, must equal TimeZones.ByteArraySize */
#define MAXREG 4096
#define MAXLOG 512
#define TEXTLEN 160
#define FLASH_BASE 0x08000000u
#define FLASH_SIZE 0x40000

typedef struct { unsigned char slot; unsigned short addr, val; } Reg;
typedef struct { unsigned int ts; char text[TEXTLEN]; } Log;
typedef struct { unsigned char can, slot; unsigned short nr; unsigned char d[128]; } Rec;
typedef struct {
    /* from the unit file: 24-byte module info per slot, laid out as BulkEnums.NFO */
    unsigned char nfo[NSLOT][24];
    /* kept in the state file */
    unsigned char cfg[CFG_SIZE], ee[EE_SIZE], dls[DLS_SIZE];
    long long clockoff;   /* unit clock = time(NULL) + clockoff, seconds since 2009-01-01 */
    unsigned int serv;    /* maintenance date */
    int nreg, nlog;
    Reg reg[MAXREG];
    Log log[MAXLOG];
    /* working state only */
    int cursor, mode;     /* log read position; 2 = configuration mode, 1 = bootloader */
} Unit;

static Unit *units[NCAN];
static int g_open, g_status, g_own, g_handle = 1;
static char g_path[1024];
static Rec *g_recs;
static int g_nrecs;
static unsigned char g_flash[FLASH_SIZE];

/* days since 2009-01-01 of a calendar date */
static long days2009(long y, long m, long d)
{
    y -= m <= 2;
    long era = (y >= 0 ? y : y - 399) / 400, yoe = y - era * 400;
    long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    return era * 146097 + yoe * 365 + yoe / 4 - yoe / 100 + doy - 719468 - 14245;
}

/* the PC's local standard time as seconds since 2009-01-01, what the program sets the clock to */
static long long local2009(void)
{
    time_t t = time(NULL);
    struct tm lt = *localtime(&t);
    return days2009(lt.tm_year + 1900, lt.tm_mon + 1, lt.tm_mday) * 86400LL + lt.tm_hour * 3600 +
           lt.tm_min * 60 + lt.tm_sec - (lt.tm_isdst > 0 ? 3600 : 0);
}

static void save(void)
{
    char p[1040];
    snprintf(p, sizeof p, "%s.state", g_path);
    FILE *f = fopen(p, "wb");
    if (!f) return;
    fwrite("BULKUSB1", 1, 8, f);
    for (int c = 0; c < NCAN; c++) {
        Unit *u = units[c];
        if (!u) continue;
        fwrite(&c, sizeof c, 1, f);
        fwrite(u->cfg, 1, CFG_SIZE + EE_SIZE + DLS_SIZE, f);
        fwrite(&u->clockoff, sizeof u->clockoff, 1, f);
        fwrite(&u->serv, sizeof u->serv, 1, f);
        fwrite(&u->nreg, sizeof(int), 2, f);
        fwrite(u->reg, sizeof(Reg), u->nreg, f);
        fwrite(u->log, sizeof(Log), u->nlog, f);
    }
    fclose(f);
}

static unsigned short *regp(Unit *u, int slot, int addr)
{
    for (int i = 0; i < u->nreg; i++)
        if (u->reg[i].slot == slot && u->reg[i].addr == (unsigned short) addr) return &u->reg[i].val;
    if (u->nreg == MAXREG) return &u->reg[MAXREG - 1].val;
    u->reg[u->nreg].slot = slot;
    u->reg[u->nreg].addr = addr;
    u->reg[u->nreg].val = 0;
    return &u->reg[u->nreg++].val;
}

static void load_state(void)
{
    char p[1040];
    snprintf(p, sizeof p, "%s.state", g_path);
    FILE *f = fopen(p, "rb");
    char magic[8];
    int c;
    if (!f) return;
    Unit *t = malloc(sizeof(Unit));
    if (fread(magic, 1, 8, f) == 8 && !memcmp(magic, "BULKUSB1", 8))
        while (fread(&c, sizeof c, 1, f) == 1 && c >= 0 && c < NCAN) {
            if (fread(t->cfg, 1, CFG_SIZE + EE_SIZE + DLS_SIZE, f) != CFG_SIZE + EE_SIZE + DLS_SIZE ||
                fread(&t->clockoff, sizeof t->clockoff, 1, f) != 1 || fread(&t->serv, sizeof t->serv, 1, f) != 1 ||
                fread(&t->nreg, sizeof(int), 2, f) != 2 || t->nreg > MAXREG || t->nlog > MAXLOG ||
                fread(t->reg, sizeof(Reg), t->nreg, f) != (size_t) t->nreg ||
                fread(t->log, sizeof(Log), t->nlog, f) != (size_t) t->nlog)
                break;
            Unit *u = units[c];
            if (!u) continue;   /* a CAN id no longer in the unit file */
            memcpy(u->cfg, t->cfg, CFG_SIZE + EE_SIZE + DLS_SIZE);
            u->clockoff = t->clockoff;
            u->serv = t->serv;
            for (int i = 0; i < t->nreg; i++) *regp(u, t->reg[i].slot, t->reg[i].addr) = t->reg[i].val;
            memcpy(u->log, t->log, sizeof(Log) * t->nlog);
            u->nlog = t->nlog;
        }
    free(t);
    fclose(f);
}

/* reads the unit file: own, can, module, reg and log lines (format in example-unit.txt) */
static int load_unit(const char *path)
{
    FILE *f = fopen(path, "r");
    char line[512];
    Unit *u = NULL;
    if (!f) return 0;
    for (int c = 0; c < NCAN; c++) free(units[c]), units[c] = NULL;
    g_own = -1;
    while (fgets(line, sizeof line, f)) {
        int a[16], y, mo, d, h, mi, s, n = 0;
        unsigned int ser;
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "own %d", &a[0]) == 1) g_own = a[0];
        else if (sscanf(line, "can %d", &a[0]) == 1 && a[0] >= 0 && a[0] < NCAN) {
            u = units[a[0]] = calloc(1, sizeof(Unit));
            memset(u->cfg, 0xFF, CFG_SIZE);   /* erased: a blank configuration */
            memset(u->ee, 0xFF, EE_SIZE);
            u->serv = 0xFFFFFFFFu;
            u->clockoff = local2009() - (long long) time(NULL);
            u->mode = 2;
            u->cursor = -1;
            if (g_own < 0) g_own = a[0];
        } else if (u && sscanf(line, "module %d %d %d %d.%d.%d %d.%d.%d %d.%d.%d %d.%d.%d %u", &a[0], &a[1], &a[2],
                               &a[3], &a[4], &a[5], &a[6], &a[7], &a[8], &a[9], &a[10], &a[11], &a[12], &a[13],
                               &a[14], &ser) == 16 && a[0] >= 0 && a[0] < NSLOT) {
            unsigned char *b = u->nfo[a[0]];
            b[0] = a[2], b[1] = a[1];                          /* HwVer, IomTyp */
            b[2] = a[3], b[3] = a[4], b[4] = a[5];             /* kernel version */
            b[5] = a[6], b[6] = a[7], b[8] = a[8], b[9] = a[8] >> 8;
            b[10] = a[9], b[11] = a[10], b[12] = a[11];        /* application version */
            b[13] = a[12], b[14] = a[13], b[16] = a[14], b[17] = a[14] >> 8;
            for (int i = 0; i < 4; i++) b[20 + i] = ser >> (8 * i);
        } else if (u && sscanf(line, "reg %d %d %d", &a[0], &a[1], &a[2]) == 3 && a[0] >= 0 && a[0] < NSLOT)
            *regp(u, a[0], a[1]) = a[2];
        else if (u && u->nlog < MAXLOG &&
                 sscanf(line, "log %d-%d-%d %d:%d:%d %n", &y, &mo, &d, &h, &mi, &s, &n) == 6 && n > 0) {
            Log *l = &u->log[u->nlog++];
            int k = 0;
            l->ts = days2009(y, mo, d) * 86400 + h * 3600 + mi * 60 + s;
            for (char *q = line + n; *q && k < TEXTLEN - 2; q++)   /* "\n" in the text is a line break */
                l->text[k++] = (q[0] == '\\' && q[1] == 'n') ? (q++, '\n') : *q;
            l->text[k] = '\n';   /* as the unit gives it, each entry ends in its line break */
        }
    }
    fclose(f);
    snprintf(g_path, sizeof g_path, "%s", path);
    load_state();
    return 1;
}

/* the unit at a CAN id; an id with no unit answers nothing (status 0xFF) */
static Unit *unit(unsigned int can)
{
    if (!g_open) return g_status = 0, NULL;
    if (can >= NCAN || !units[can]) return g_status = 0xFF, NULL;
    g_status = 1;
    return units[can];
}

/* a module slot that answers on the bus */
static Unit *module(unsigned int can, int slot)
{
    Unit *u = unit(can);
    if (u && (slot < 0 || slot >= NSLOT - 1 || !u->nfo[slot][1])) return g_status = 0xFF, NULL;
    return u;
}

/* BSTR as Mono frees it with Marshal.FreeBSTR: malloc'ed, 4-byte byte length, then UTF-16 */
static void *bstr(const char *s)
{
    unsigned char *m = malloc(4 + 4 * strlen(s) + 2);
    unsigned short *w = (unsigned short *) (m + 4);
    unsigned int k = 0;
    for (size_t i = 0; s[i];) {
        unsigned int c = (unsigned char) s[i++];
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && ((unsigned char) s[i] & 0xC0) == 0x80) c = c << 6 | (s[i++] & 0x3F);
        if (c > 0xFFFF) c -= 0x10000, w[k++] = 0xD800 + (c >> 10), c = 0xDC00 + (c & 0x3FF);
        w[k++] = c;
    }
    w[k] = 0;
    k *= 2;
    memcpy(m, &k, 4);
    return w;
}

void *USBBULK_OpenEx(unsigned int devNr)
{
    const char *p = getenv("BULKUSB_UNIT");
    FILE *f;
    if (devNr != 0 || !p || !(f = fopen(p, "r"))) return g_status = 0, NULL;
    fclose(f);
    if (strcmp(p, g_path) && !load_unit(p)) return g_status = 0, NULL;
    g_open = 1;
    g_status = 1;
    return &g_handle;
}

unsigned int USBBULK_CloseEx(unsigned int devNr) { g_open = 0; g_status = 0; return 1; }
void *USBBULK_Open(void) { return USBBULK_OpenEx(0); }
unsigned int USBBULK_Close(void) { return USBBULK_CloseEx(0); }
void USBBULK_SetTimeoutEx(unsigned int id, int timeout) { }
int USBBULK_Status(void) { return g_status; }
unsigned int _ShowDriverInfo(void) { return 0x0100; }
int _SendReceive1(unsigned int dev, unsigned char data) { return g_open ? (g_status = 1, data) : -1; }

/* bits 0-7: number of units, bits 8-15: own CAN id (0xFF while the own unit is in the bootloader) */
unsigned int _CANInfo(unsigned int dev)
{
    Unit *u = unit(g_own);
    int n = 0;
    for (int c = 0; c < NCAN; c++) n += units[c] != NULL;
    if (!g_open) return 0;
    g_status = 1;
    return ((u && u->mode == 1) ? 0xFF00 : (g_own & 0xFF) << 8) | n;
}

/* BulkEnums.CMINFO: revision, variant, flash and RAM size (KB), 6 unique-id words, OS version */
unsigned int _CM_Info(unsigned int dev, unsigned char can, unsigned char *info)
{
    Unit *u = unit(can);
    if (!u) return 0;
    unsigned char none[24] = {0}, *cm = none;
    for (int s = 0; s < NSLOT; s++) if (u->nfo[s][1] == 22) { cm = u->nfo[s]; break; }   /* the CM */
    unsigned short v[9] = {256, 64, cm[20] | cm[21] << 8, cm[22] | cm[23] << 8, can, 0, 0, 0, cm[10] << 8 | cm[11]};
    info[0] = cm[0], info[1] = 0;
    for (int i = 0; i < 9; i++) info[2 + 2 * i] = v[i], info[3 + 2 * i] = v[i] >> 8;
    return 1;
}

unsigned int _CM_ReadTraceLog(unsigned int dev, unsigned char can, unsigned char *data)
{
    if (!unit(can)) return 0;
    memset(data, 0, 55);    /* 5 entries of 11 bytes, none recorded */
    return 1;
}

/* module info of a slot: 2 = answered; an empty slot has type 0 */
unsigned int _MBM_FC17(unsigned int dev, unsigned char can, int slot, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!u) return 0;
    if (slot >= 0 && slot < NSLOT) memcpy(buf, u->nfo[slot], 24);
    else memset(buf, 0, 24);
    return 2;
}

unsigned int _ModulInfo(unsigned int dev, unsigned char can, int slot, unsigned char *buf)
{
    return _MBM_FC17(dev, can, slot, buf);
}

unsigned int _MBM_FC03(unsigned int dev, unsigned char can, unsigned char slot, int addr)
{
    Unit *u = module(can, slot);
    return u ? *regp(u, slot, addr) : 0;
}

unsigned int _MBM_FC04(unsigned int dev, unsigned char can, unsigned char slot, int addr)
{
    return _MBM_FC03(dev, can, slot, addr);
}

/* an IDM ends its teach run (bit 15 of 451) once it is given the end step count (484) */
unsigned int _MBM_FC06(unsigned int dev, unsigned char can, unsigned char slot, unsigned short addr,
                       unsigned short val)
{
    Unit *u = module(can, slot);
    if (!u) return 0;
    *regp(u, slot, addr) = val;
    if (u->nfo[slot][1] == 8 && (addr == 489 || addr == 484))
        *regp(u, slot, 451) = (*regp(u, slot, 451) & 0x7FFF) | (addr == 484 ? 0x8000 : 0);
    save();
    return val;
}

unsigned int _MBM_FC07(unsigned int dev, unsigned char can, unsigned char slot)
{
    module(can, slot);
    return 0;
}

static Rec *record(unsigned char can, unsigned char slot, unsigned short nr, int add)
{
    for (int i = 0; i < g_nrecs; i++)
        if (g_recs[i].can == can && g_recs[i].slot == slot && g_recs[i].nr == nr) return &g_recs[i];
    if (!add) return NULL;
    g_recs = realloc(g_recs, sizeof(Rec) * (g_nrecs + 1));
    Rec *r = &g_recs[g_nrecs++];
    r->can = can, r->slot = slot, r->nr = nr;
    memset(r->d, 0xFF, 128);
    return r;
}

/* firmware record read-back: a new 128-byte buffer the caller frees (FreeHGlobal) */
void *_MBM_FC20(unsigned int dev, unsigned char can, unsigned char slot, unsigned char type, unsigned int nr)
{
    if (!module(can, slot)) return NULL;
    unsigned char *b = malloc(128);
    Rec *r = record(can, slot, nr, 0);
    if (r) memcpy(b, r->d, 128);
    else memset(b, 0xFF, 128);
    return b;
}

/* firmware record write; record 2048 ends the update and the module leaves its loader */
unsigned int _MBM_FC21(unsigned int dev, unsigned char can, unsigned char slot, unsigned char type,
                       unsigned int nr, unsigned short len, unsigned char *buf)
{
    Unit *u = module(can, slot);
    if (!u) return 2;
    memcpy(record(can, slot, nr, 1)->d, buf, len < 128 ? len : 128);
    if (nr == 2048) *regp(u, slot, 101) &= 0x7FFF, save();
    return 1;
}

/* configuration image: the write address is the byte offset / 2, the read address the byte offset */
unsigned int _Write32Konfig_L(unsigned int dev, unsigned char can, unsigned int addr, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u && addr * 2 + 128 <= CFG_SIZE) memcpy(u->cfg + addr * 2, buf, 128), save();
    return 1;
}

unsigned int _Read32Konfig_L(unsigned int dev, unsigned char can, unsigned int addr, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u && addr + 128 <= CFG_SIZE) memcpy(buf, u->cfg + addr, 128);
    else memset(buf, 0, 128);
    return 1;
}

unsigned int _WriteEE_L(unsigned int dev, unsigned char can, unsigned int addr, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u && addr + 128 <= EE_SIZE) memcpy(u->ee + addr, buf, 128), save();
    return 1;
}

unsigned int _ReadEE_L(unsigned int dev, unsigned char can, unsigned int addr, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u && addr + 128 <= EE_SIZE) memcpy(buf, u->ee + addr, 128);
    return 1;
}

unsigned int _WriteDLS_L(unsigned int dev, unsigned char can, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u) memcpy(u->dls, buf, DLS_SIZE), save();
    return 1;
}

unsigned int _ReadDLS_L(unsigned int dev, unsigned char can, unsigned char *buf)
{
    Unit *u = unit(can);
    if (!g_open) return 0;
    if (u) memcpy(buf, u->dls, DLS_SIZE);
    return 1;
}

/* log, newest first: com 1 starts at the newest entry, com 2 gives the next older one */
void *_ReadStringv2(unsigned int dev, unsigned char can, unsigned char com, unsigned int *ts)
{
    Unit *u = unit(can);
    if (!u) return NULL;
    if (com == 1) u->cursor = u->nlog - 1;
    if ((com != 1 && com != 2) || u->cursor < 0) return NULL;
    *ts = u->log[u->cursor].ts;
    return bstr(u->log[u->cursor--].text);
}

/* takes the oldest entry out of the log */
void *_ReadString(unsigned int dev, unsigned char can, unsigned int *ts)
{
    Unit *u = unit(can);
    if (!u || u->nlog == 0) return NULL;
    void *s = bstr(u->log[0].text);
    *ts = u->log[0].ts;
    memmove(u->log, u->log + 1, sizeof(Log) * --u->nlog);
    u->cursor = -1;
    save();
    return s;
}

/* commands; the unit acknowledges with the command + 1 */
unsigned int _SendCommand(unsigned int dev, unsigned char can, unsigned char com, unsigned int addr,
                          unsigned int data)
{
    Unit *u = unit(can);
    if (!u) return 0;
    switch (com) {
    case 220:   /* WhichMode */
        return u->mode;
    case 245:   /* CM_GetTime */
        return (unsigned int) (time(NULL) + u->clockoff);
    case 243:   /* CM_SetTime */
        u->clockoff = (long long) data - time(NULL);
        break;
    case 249:   /* CM_GetServTime */
        return u->serv;
    case 247:   /* CM_SetServTime */
        u->serv = data;
        break;
    case 189:   /* MBM_ThreadHold */
    case 191:   /* MBM_ThreadGo */
        return com + 1;
    case 218:   /* JumpToLoader: 1 restarts, 0 enters or leaves the bootloader, 0xFFFFFF leaves it */
        if (addr == 0xFFFFFF)
            for (int c = 0; c < NCAN; c++) if (units[c]) units[c]->mode = 2;
        u->mode = addr == 0 ? 3 - u->mode : 2;
        u->cursor = -1;
        return com + 1;
    case 185:   /* CM_EraseEE: factory reset */
        memset(u->cfg, 0xFF, CFG_SIZE);
        memset(u->ee, 0xFF, EE_SIZE);
        break;
    case 161:   /* CM_WriteEE: one byte */
        if (addr < EE_SIZE) u->ee[addr] = data;
        break;
    case 193:   /* CM_WriteCfg: one word, big-endian, at byte offset addr * 2 */
        for (int i = 0; i < 4; i++) if (addr * 2 + i < CFG_SIZE) u->cfg[addr * 2 + i] = data >> (24 - 8 * i);
        break;
    case 215:   /* EraseFlash: 1 KB page */
        if (data >= FLASH_BASE && data - FLASH_BASE + 1024 <= FLASH_SIZE) memset(g_flash + data - FLASH_BASE, 0xFF, 1024);
        return com + 1;
    case 211:   /* WriteFlash: one word, little-endian */
        if (addr >= FLASH_BASE && addr - FLASH_BASE + 4 <= FLASH_SIZE) memcpy(g_flash + addr - FLASH_BASE, &data, 4);
        return com + 1;
    default:
        g_status = 0xFF;
        return 0;
    }
    save();
    return com + 1;
}
