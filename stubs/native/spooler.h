/*
 * Stand-in (plain, shared by the printer stand-ins): the host's list of installed printers, the
 * part of the Windows spooler that the card-printer SDKs consult. The list comes from the
 * environment variable WINSPOOL_PRINTERS, read on every call so a running program sees changes:
 *
 *   WINSPOOL_PRINTERS="Name=Driver[,status...];Name2=Driver2"
 *
 * e.g. "Card Printer=Evolis Primacy;Desk=Magicard Rio Pro 360,offline". The optional status words
 * after the driver are the spooler's PRINTER_STATUS names (paused, error, paperjam, offline, busy,
 * printing, dooropen, ...; case ignored) or a number (0x200); no word means an idle, ready printer.
 * The SDK stand-ins report the same state of the device (see spooler_state).
 */
#ifndef STUB_SPOOLER_H
#define STUB_SPOOLER_H

#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define SPOOLER_NAME_MAX 256

struct spooler_printer
{
    char name[SPOOLER_NAME_MAX];
    char driver[SPOOLER_NAME_MAX];
    unsigned status;
};

static const struct { const char *word; unsigned bit; } spooler_status_words[] = {
    { "paused", 0x1 }, { "error", 0x2 }, { "pendingdeletion", 0x4 }, { "paperjam", 0x8 },
    { "paperout", 0x10 }, { "manualfeed", 0x20 }, { "paperproblem", 0x40 }, { "offline", 0x80 },
    { "ioactive", 0x100 }, { "busy", 0x200 }, { "printing", 0x400 }, { "outputbinfull", 0x800 },
    { "notavailable", 0x1000 }, { "waiting", 0x2000 }, { "processing", 0x4000 },
    { "initializing", 0x8000 }, { "warmingup", 0x10000 }, { "tonerlow", 0x20000 },
    { "notoner", 0x40000 }, { "pagepunt", 0x80000 }, { "userintervention", 0x100000 },
    { "outofmemory", 0x200000 }, { "dooropen", 0x400000 }, { "serverunknown", 0x800000 },
    { "powersave", 0x1000000 }, { "serveroffline", 0x2000000 }, { "driverupdateneeded", 0x4000000 },
};

/* Copies [from, to) into dst without the blanks around it. */
static inline void spooler_copy_trimmed(char *dst, const char *from, const char *to)
{
    while (from < to && (*from == ' ' || *from == '\t')) from++;
    while (to > from && (to[-1] == ' ' || to[-1] == '\t')) to--;
    size_t n = (size_t)(to - from);
    if (n >= SPOOLER_NAME_MAX) n = SPOOLER_NAME_MAX - 1;
    memcpy(dst, from, n);
    dst[n] = 0;
}

static inline unsigned spooler_parse_status(const char *from, const char *to)
{
    unsigned status = 0;
    while (from < to)
    {
        const char *end = memchr(from, ',', (size_t)(to - from));
        if (!end) end = to;
        char word[64];
        size_t n = (size_t)(end - from) < sizeof word - 1 ? (size_t)(end - from) : sizeof word - 1;
        memcpy(word, from, n);
        word[n] = 0;
        char *w = word;
        while (*w == ' ') w++;
        for (char *e = w + strlen(w); e > w && e[-1] == ' '; ) *--e = 0;
        if (*w >= '0' && *w <= '9')
            status |= (unsigned)strtoul(w, NULL, 0);
        for (size_t i = 0; i < sizeof spooler_status_words / sizeof spooler_status_words[0]; i++)
            if (strcasecmp(w, spooler_status_words[i].word) == 0)
                status |= spooler_status_words[i].bit;
        from = end + 1;
    }
    return status;
}

/* Looks a printer up by name (case ignored, as the spooler does), or with name NULL the one at
   place index (from 1) of the list. Returns its place when found, else 0. */
static inline int spooler_lookup(const char *name, int index, struct spooler_printer *out)
{
    const char *list = getenv("WINSPOOL_PRINTERS");
    if (!list) return 0;
    const char *p = list;
    int i = 0;
    while (*p)
    {
        const char *end = strchr(p, ';');
        if (!end) end = p + strlen(p);
        const char *eq = memchr(p, '=', (size_t)(end - p));
        if (eq)
        {
            struct spooler_printer pr;
            const char *comma = memchr(eq + 1, ',', (size_t)(end - eq - 1));
            spooler_copy_trimmed(pr.name, p, eq);
            spooler_copy_trimmed(pr.driver, eq + 1, comma ? comma : end);
            pr.status = comma ? spooler_parse_status(comma + 1, end) : 0;
            i++;
            if (name ? strcasecmp(pr.name, name) == 0 : i == index)
            {
                if (out) *out = pr;
                return i;
            }
        }
        p = *end ? end + 1 : end;
    }
    return 0;
}

/* Looks a printer up by name. Returns 1 when found. */
static inline int spooler_find(const char *name, struct spooler_printer *out)
{
    return name && spooler_lookup(name, 0, out);
}

/* The SDKs' wide strings (CharSet.Unicode): UTF-16, converted from and to the spooler's UTF-8 names;
   n is the size of out in units, the end included. */
typedef uint16_t wchar16;

static inline void to_utf8(const wchar16 *s, char *out, size_t n)
{
    size_t o = 0;
    for (; s && *s && o + 4 < n; s++)
    {
        uint32_t c = *s;
        if (c >= 0xd800 && c < 0xdc00 && s[1] >= 0xdc00 && s[1] < 0xe000)
            c = 0x10000 + ((c - 0xd800) << 10) + (*++s - 0xdc00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xc0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3f)); }
        else if (c < 0x10000) { out[o++] = (char)(0xe0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 0x3f)); out[o++] = (char)(0x80 | (c & 0x3f)); }
        else { out[o++] = (char)(0xf0 | c >> 18); out[o++] = (char)(0x80 | (c >> 12 & 0x3f)); out[o++] = (char)(0x80 | (c >> 6 & 0x3f)); out[o++] = (char)(0x80 | (c & 0x3f)); }
    }
    out[o] = 0;
}

static inline void to_utf16(const char *s, wchar16 *out, size_t n)
{
    const unsigned char *u = (const unsigned char *)s;
    size_t o = 0;
    while (*u && o + 2 < n)
    {
        uint32_t c = *u++;
        if (c >= 0xf0) { c = (c & 0x07) << 18 | (u[0] & 0x3f) << 12 | (u[1] & 0x3f) << 6 | (u[2] & 0x3f); u += 3; }
        else if (c >= 0xe0) { c = (c & 0x0f) << 12 | (u[0] & 0x3f) << 6 | (u[1] & 0x3f); u += 2; }
        else if (c >= 0xc0) { c = (c & 0x1f) << 6 | (u[0] & 0x3f); u += 1; }
        if (c >= 0x10000) { c -= 0x10000; out[o++] = (wchar16)(0xd800 + (c >> 10)); out[o++] = (wchar16)(0xdc00 + (c & 0x3ff)); }
        else out[o++] = (wchar16)c;
    }
    out[o] = 0;
}

enum spooler_state { SPOOLER_READY, SPOOLER_BUSY, SPOOLER_ERROR, SPOOLER_OFFLINE };

/* The device state the SDK stand-ins report for a spooler status. */
static inline enum spooler_state spooler_state(unsigned status)
{
    if (status & (0x80 | 0x1000 | 0x2000000)) return SPOOLER_OFFLINE;
    if (status & (0x2 | 0x8 | 0x10 | 0x40 | 0x100000 | 0x400000)) return SPOOLER_ERROR;
    if (status) return SPOOLER_BUSY;
    return SPOOLER_READY;
}

/* A printer device context as gdi32's CreateDC stand-in makes it; magapi reads the printer from it. */
struct spooler_dc
{
    unsigned magic;
    char device[SPOOLER_NAME_MAX];
};

#define SPOOLER_DC_MAGIC 0x48444331u /* "HDC1" */

#endif
