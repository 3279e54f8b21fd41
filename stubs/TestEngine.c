/* Stand-in, not Qualcomm code: libTestEngine.so, which Mono loads for DllImport("TestEngine.dll").
 * It opens the simulated board of board.h instead of a chip on a USB debug port, and has only the
 * calls that QCC_Tool makes. The config cache is read from the board's items, staged writes are
 * checked against the form of the item's value and stored by teConfigCacheWrite. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "board.h"

#define TE_OK 1
#define TE_ERROR 0
#define SESSIONS 8
#define ITEMS 64
#define KEY_LEN 64
#define PARTS 16

typedef struct
{
    char key[KEY_LEN];
    char value[BOARD_LEN];
} item_t;

typedef struct
{
    int open, inited, read, ncache, nstaged;
    item_t cache[ITEMS], staged[ITEMS];
} session_t;

static session_t sessions[SESSIONS];
static board_t board;

static session_t *session(uint32_t handle)
{
    return handle >= 1 && handle <= SESSIONS && sessions[handle - 1].open ? &sessions[handle - 1] : NULL;
}

/* "app5:DeviceName" and "app:DeviceName" name one item: the digit names the store layer. */
static void item_key(const char *key, char *out)
{
    const char *colon = strchr(key, ':');
    int sub = colon ? (int)(colon - key) : 0;
    while (sub > 0 && isdigit((unsigned char)key[sub - 1]))
        sub--;
    snprintf(out, KEY_LEN, "%.*s%s", sub, key, colon ? colon : key);
}

static item_t *find(item_t *items, int n, const char *key)
{
    for (int i = 0; i < n; i++)
        if (strcmp(items[i].key, key) == 0)
            return &items[i];
    return NULL;
}

/* Decimal, or hex after 0x. */
static int parse_int(const char *t, long *v)
{
    char *end;
    if ((t[0] == '0' && (t[1] == 'x' || t[1] == 'X')))
    {
        if (!isxdigit((unsigned char)t[2]))
            return 0;
        *v = strtol(t + 2, &end, 16);
    }
    else
        *v = strtol(t, &end, 10);
    return end != t && *end == 0;
}

/* The parts of "[a b c]" (sep ' ') or "{a, b, c}" (sep ','), trimmed; -1 when malformed (an
 * empty part between commas, or a part too long). */
static int split(const char *s, char open, char close, char sep, char part[PARTS][KEY_LEN])
{
    size_t len = strlen(s);
    int n = 0;
    if (len < 2 || s[0] != open || s[len - 1] != close)
        return -1;
    for (const char *p = s + 1; p < s + len - 1;)
    {
        while (*p == ' ')
            p++;
        const char *e = p;
        while (e < s + len - 1 && *e != sep)
            e++;
        const char *t = e;
        while (t > p && t[-1] == ' ')
            t--;
        if (t > p)
        {
            if (n == PARTS || t - p >= KEY_LEN)
                return -1;
            snprintf(part[n++], KEY_LEN, "%.*s", (int)(t - p), p);
        }
        else if (sep != ' ')
            return -1;
        p = e + (e < s + len - 1);
    }
    return n;
}

/* The value as the chip stores it, in the form of the item's current value; 0 when malformed. */
static int store_form(const char *current, const char *value, char *out)
{
    char cur[PARTS][KEY_LEN], val[PARTS][KEY_LEN];
    size_t len = strlen(value);
    long v;
    int n;
    if (current[0] == '"')
    {
        if (len < 2 || len >= BOARD_LEN || value[0] != '"' || value[len - 1] != '"')
            return 0;
        strcpy(out, value);
        return 1;
    }
    if (current[0] == '[' || current[0] == '{')
    {
        int list = current[0] == '[';
        n = split(value, current[0], list ? ']' : '}', list ? ' ' : ',', val);
        if (n <= 0 || n != split(current, current[0], list ? ']' : '}', list ? ' ' : ',', cur))
            return 0;
        strcpy(out, list ? "[" : "{");
        for (int i = 0; i < n; i++)
        {
            char *end;
            size_t used = strlen(out);
            if (list)
            {
                v = strtol(val[i], &end, 16);
                if (strlen(val[i]) > 2 || !isxdigit((unsigned char)val[i][0]) || *end)
                    return 0;
                snprintf(out + used, BOARD_LEN - used, " %02lx", v);
            }
            else
            {
                /* Each field keeps at least the number of hex digits it has on the chip. */
                if (!parse_int(val[i], &v) || v < 0)
                    return 0;
                snprintf(out + used, BOARD_LEN - used, "%s0x%0*lx", i ? ", " : "", (int)strlen(cur[i]) - 2, v);
            }
        }
        strcat(out, list ? " ]" : "}");
        return 1;
    }
    if (!parse_int(value, &v))
        return 0;
    sprintf(out, v < 0 ? "-0x%lx" : "0x%lx", v < 0 ? -v : v);
    return 1;
}

uint32_t openTestEngine(int transport, const char *port, uint32_t dataRate, int retryTimeOut, int usbTimeOut)
{
    const char *kind = transport == 128 ? "TRB" : transport == 256 ? "DBG" : NULL;
    if (!kind || !port || !board_load(&board) || !board_has_port(&board, kind, atoi(port)))
        return 0;
    for (int i = 0; i < SESSIONS; i++)
        if (!sessions[i].open)
        {
            memset(&sessions[i], 0, sizeof(session_t));
            sessions[i].open = 1;
            return i + 1;
        }
    return 0;
}

int closeTestEngine(uint32_t handle)
{
    session_t *s = session(handle);
    if (!s)
        return TE_ERROR;
    s->open = 0;
    return TE_OK;
}

/* The database is "file.sdb:KEY"; it is null while the chip is not identified. */
int teConfigCacheInit(uint32_t handle, const char *metadataList)
{
    session_t *s = session(handle);
    const char *sdb = metadataList ? strstr(metadataList, ".sdb:") : NULL;
    if (!s || !sdb || sdb == metadataList || !sdb[5])
        return TE_ERROR;
    s->inited = 1;
    s->read = s->ncache = s->nstaged = 0;
    return TE_OK;
}

int teConfigCacheRead(uint32_t handle, const char *filename, uint16_t subsystemId)
{
    session_t *s = session(handle);
    if (!s || !s->inited || !board_load(&board))
        return TE_ERROR;
    s->ncache = 0;
    for (int i = 0; i < board.n && s->ncache < ITEMS; i++)
    {
        char key[KEY_LEN];
        const char *value;
        if (sscanf(board.line[i], "item %63s", key) != 1 || !(value = board_get(&board, "item", key)))
            continue;
        strcpy(s->cache[s->ncache].key, key);
        snprintf(s->cache[s->ncache++].value, BOARD_LEN, "%s", value);
    }
    s->read = 1;
    return TE_OK;
}

int teConfigCacheReadItem(uint32_t handle, const char *key, char *value, uint32_t *maxLen)
{
    session_t *s = session(handle);
    char k[KEY_LEN];
    item_key(key, k);
    item_t *it = s && s->read ? find(s->cache, s->ncache, k) : NULL;
    if (!it)
        return TE_ERROR;
    strcpy(value, it->value);
    *maxLen = (uint32_t)strlen(value);
    return TE_OK;
}

int teConfigCacheWriteItem(uint32_t handle, const char *key, const char *value)
{
    session_t *s = session(handle);
    char k[KEY_LEN], form[BOARD_LEN];
    item_key(key, k);
    item_t *it = s && s->read ? find(s->cache, s->ncache, k) : NULL;
    if (!it || !store_form(it->value, value, form))
        return TE_ERROR;
    item_t *st = find(s->staged, s->nstaged, k);
    if (!st)
        st = &s->staged[s->nstaged++];
    strcpy(st->key, k);
    strcpy(st->value, form);
    return TE_OK;
}

int teConfigCacheWrite(uint32_t handle, const char *filename, uint16_t subsystemId)
{
    session_t *s = session(handle);
    if (!s || !s->read || !board_load(&board))
        return TE_ERROR;
    for (int i = 0; i < s->nstaged; i++)
        if (!board_set(&board, "item", s->staged[i].key, s->staged[i].value))
            return TE_ERROR;
    s->nstaged = 0;
    return board_save(&board) ? TE_OK : TE_ERROR;
}

int teChipReset(uint32_t handle, uint16_t method)
{
    return session(handle) ? TE_OK : TE_ERROR;
}

int teGetVersion(char *version)
{
    const char *v = board_load(&board) ? board_get(&board, "version", NULL) : NULL;
    snprintf(version, 256, "%s", v ? v : "");
    return v ? TE_OK : TE_ERROR;
}

/* The board's ports, comma-separated, as QCC_Tool's 256-character buffer holds them. */
int teGetAvailableDebugPorts(uint16_t *maxLen, char *portsStr, char *transStr, uint16_t *count)
{
    *count = 0;
    portsStr[0] = transStr[0] = 0;
    if (board_load(&board))
        for (int i = 0; i < board.n; i++)
        {
            const char *name = board.line[i] + 5;
            if (strncmp(board.line[i], "port ", 5) != 0 || strlen(portsStr) + strlen(name) + 2 > 256)
                continue;
            if (*count)
                strcat(portsStr, ",");
            strcat(portsStr, name);
            (*count)++;
        }
    *maxLen = (uint16_t)strlen(portsStr);
    return TE_OK;
}
