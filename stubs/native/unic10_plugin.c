/*
 * Stand-in (plain) for the UniC10 RFID coding engine, UniC10_Plugin.dll (Mono loads
 * libUniC10_Plugin.dll.so): the 33 exports Quanedex.UniC10.Direct's UniC10Wrapper declares. Strings
 * cross as UTF-16 pointers; every string it hands out is allocated here and released by
 * FreeWideChar. Lists are separated by '\x02', fields by '\x03'.
 *
 * It behaves like an idle engine with a ready reader and keeps what it is told: the connected
 * reader (or the AUTOCONNECT mode, resolved on the next hardware call), the loaded commissions,
 * the reader's Legic master-token memory and the card in the reader's field. Each coded card is a
 * new card with a fresh random UID (its length follows the transponder type), coded with the card
 * ID and variables given, and stays in the field until the next one. State lives in the process.
 *
 * Readers it knows (GetRegisteredReaderNames): "Serial RFID Reader" (COM port, reads Legic) and
 * "USB PC/SC Reader" (PC/SC, no Legic). Registration: the stand-in has none, so CheckRegistration
 * and PerformRegistration report "not registered"; coding does not depend on it.
 *
 * Commission file (UTF-8 XML; paths may use '\' or '/'), the form this stand-in understands:
 *
 *   <Commission transponder="MifareClassic1k">      a type of TransponderInfo.TransponderTypes
 *     <CardId max="16777215"/>                       optional: the card takes a decimal card ID <= max
 *     <Var name="Company" type="Dec" max="65535"/>   a variable; type Hex|Dec|Bcd|Ascii, max as in
 *                                                    VarData.MaxValue (bits, value, digits, length)
 *     <Master stamp="4A1B2C" type="IAM"/>            Legic: a master token the coding needs
 *   </Commission>
 *
 * Other elements are ignored. No root Commission, a missing transponder or a bad Var/CardId gives
 * 8 (invalid), an unknown transponder 7, a missing file 1. SyncCode needs every Var of the loaded
 * commission with a valid value; an empty card ID leaves the card-ID field unwritten. CardIdAfterCode
 * stays empty (the form has no card-ID counter). ReadLegicMaster reads the token the operator
 * presents, which is the first master token the loaded commissions still miss. A coded LegicAdvant
 * card holds one segment per Master of its commission (numbered from 1) stamped with it.
 *
 * Read definition file (LoadReadDefinition / ReadCard):
 *
 *   <ReadDefinition transponder="MifareClassic1k">
 *     <Read name="Company"/>                         a Var of the card, or CardId
 *   </ReadDefinition>
 *
 * ReadCard returns "name\x03value" items of the card in the field.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/random.h>

typedef uint16_t wchar16;

#define SEP "\x02"
#define FIELD "\x03"
#define MAX_VARS 32
#define MAX_MASTERS 8
#define MAX_COMMISSIONS 8
#define MAX_MEMORY 16

/* ------------------------------------------------------------------ strings */

static char *to_utf8(const wchar16 *s)
{
    size_t n = 0;
    while (s && s[n]) n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xd800 && c < 0xdc00 && i + 1 < n && s[i + 1] >= 0xdc00 && s[i + 1] < 0xe000)
            c = 0x10000 + ((c - 0xd800) << 10) + (s[++i] - 0xdc00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xc0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3f)); }
        else if (c < 0x10000) { *o++ = (char)(0xe0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3f)); *o++ = (char)(0x80 | (c & 0x3f)); }
        else { *o++ = (char)(0xf0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3f)); *o++ = (char)(0x80 | (c >> 6 & 0x3f)); *o++ = (char)(0x80 | (c & 0x3f)); }
    }
    *o = 0;
    return out;
}

static wchar16 *to_utf16(const char *s)
{
    const unsigned char *u = (const unsigned char *)s;
    wchar16 *out = malloc((strlen(s) + 1) * sizeof(wchar16)), *o = out;
    while (*u)
    {
        uint32_t c = *u++;
        if (c >= 0xf0 && u[0] && u[1] && u[2]) { c = (c & 0x07) << 18 | (u[0] & 0x3f) << 12 | (u[1] & 0x3f) << 6 | (u[2] & 0x3f); u += 3; }
        else if (c >= 0xe0 && u[0] && u[1]) { c = (c & 0x0f) << 12 | (u[0] & 0x3f) << 6 | (u[1] & 0x3f); u += 2; }
        else if (c >= 0xc0 && u[0]) { c = (c & 0x1f) << 6 | (u[0] & 0x3f); u += 1; }
        if (c >= 0x10000) { c -= 0x10000; *o++ = (wchar16)(0xd800 + (c >> 10)); *o++ = (wchar16)(0xdc00 + (c & 0x3ff)); }
        else *o++ = (wchar16)c;
    }
    *o = 0;
    return out;
}

/* Hands a string out through an output parameter. */
static void put(intptr_t *out, const char *s)
{
    if (out) *out = (intptr_t)to_utf16(s ? s : "");
}

struct text { char *s; size_t n, cap; };

static void add(struct text *t, const char *s)
{
    size_t k = strlen(s);
    if (t->n + k + 1 > t->cap)
    {
        t->cap = (t->n + k + 1) * 2;
        t->s = realloc(t->s, t->cap);
    }
    memcpy(t->s + t->n, s, k + 1);
    t->n += k;
}

/* Adds an item to a list, with the list separator before every item but the first. */
static void add_item(struct text *t, const char *s)
{
    if (t->n) add(t, SEP);
    add(t, s);
}

static const char *str(struct text *t) { return t->s ? t->s : ""; }

static void copy(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src ? src : "");
}

static int is_digits(const char *s)
{
    if (!*s) return 0;
    for (; *s; s++) if (!isdigit((unsigned char)*s)) return 0;
    return 1;
}

static int is_hex(const char *s)
{
    if (!*s) return 0;
    for (; *s; s++) if (!isxdigit((unsigned char)*s)) return 0;
    return 1;
}

/* ------------------------------------------------------------------ tables */

static const struct { const char *name; int uid_bytes; int legic; } transponders[] = {
    { "LegicPrime", 4, 1 }, { "LegicAdvant", 7, 1 }, { "MifareClassic1k", 4, 0 },
    { "MifareClassic4k", 4, 0 }, { "MifareUltralight", 7, 0 }, { "Desfire", 7, 0 },
    { "Hitag1", 4, 0 }, { "Hitag2", 4, 0 }, { "HitagS", 4, 0 }, { "EM4102", 5, 0 },
    { "IRCoding", 4, 0 }, { "Q5_T55x7", 5, 0 }, { "Titan", 4, 0 }, { "ICodeSLI", 8, 0 },
    { "TagIT", 8, 0 }, { "SLE4442", 4, 0 }, { "MifareSAMAV2", 7, 0 }, { "GemaltoDotNet", 8, 0 },
    { "Gen2", 12, 0 }, { "PrintOnly", 0, 0 },
};
#define TRANSPONDER_COUNT (sizeof transponders / sizeof transponders[0])

static const struct { const char *name; int pcsc; int legic; } readers[] = {
    { "Serial RFID Reader", 0, 1 },
    { "USB PC/SC Reader", 1, 0 },
};
#define READER_COUNT ((int)(sizeof readers / sizeof readers[0]))

static const struct { const char *name; const char *description; } converters[] = {
    { "Hex", "The UID as hexadecimal digits, first byte first." },
    { "Hex reversed", "The UID as hexadecimal digits, byte order reversed." },
    { "Decimal", "The UID read as one big-endian number, in decimal digits (up to 8 bytes)." },
};
#define CONVERTER_COUNT (sizeof converters / sizeof converters[0])

static int transponder_index(const char *name)
{
    for (size_t i = 0; i < TRANSPONDER_COUNT; i++)
        if (strcasecmp(transponders[i].name, name) == 0) return (int)i;
    return -1;
}

static int reader_index(const char *name)
{
    for (int i = 0; i < READER_COUNT; i++)
        if (strcmp(readers[i].name, name) == 0) return i;
    return -1;
}

/* ------------------------------------------------------------------ XML */

struct tag
{
    char name[64];
    int closing;
    int count;
    char keys[16][32];
    char values[16][256];
};

static const char *attr(const struct tag *t, const char *key)
{
    for (int i = 0; i < t->count; i++)
        if (strcmp(t->keys[i], key) == 0) return t->values[i];
    return NULL;
}

static void decode_entities(char *s)
{
    static const struct { const char *entity; char c; } entities[] = {
        { "&amp;", '&' }, { "&lt;", '<' }, { "&gt;", '>' }, { "&quot;", '"' }, { "&apos;", '\'' },
    };
    char *o = s;
    while (*s)
    {
        size_t i, n = sizeof entities / sizeof entities[0];
        for (i = 0; i < n; i++)
            if (strncmp(s, entities[i].entity, strlen(entities[i].entity)) == 0) break;
        if (i < n) { *o++ = entities[i].c; s += strlen(entities[i].entity); }
        else *o++ = *s++;
    }
    *o = 0;
}

/* Reads the next element tag from *p. Returns 1 for a tag, 0 at the end, -1 for malformed text. */
static int next_tag(const char **p, struct tag *t)
{
    for (;;)
    {
        const char *s = strchr(*p, '<');
        if (!s) return 0;
        if (strncmp(s, "<!--", 4) == 0)
        {
            const char *e = strstr(s + 4, "-->");
            if (!e) return -1;
            *p = e + 3;
            continue;
        }
        if (s[1] == '?' || s[1] == '!')
        {
            const char *e = strchr(s, '>');
            if (!e) return -1;
            *p = e + 1;
            continue;
        }
        memset(t, 0, sizeof *t);
        s++;
        if (*s == '/') { t->closing = 1; s++; }
        size_t n = 0;
        while (isalnum((unsigned char)*s) || *s == '_' || *s == ':' || *s == '.' || *s == '-')
        {
            if (n + 1 >= sizeof t->name) return -1;
            t->name[n++] = *s++;
        }
        if (!n) return -1;
        for (;;)
        {
            while (isspace((unsigned char)*s)) s++;
            if (*s == '>') { *p = s + 1; return 1; }
            if (s[0] == '/' && s[1] == '>') { *p = s + 2; return 1; }
            if (t->closing || t->count == 16) return -1;
            size_t k = 0;
            while (*s && *s != '=' && !isspace((unsigned char)*s))
            {
                if (k + 1 >= sizeof t->keys[0]) return -1;
                t->keys[t->count][k++] = *s++;
            }
            while (isspace((unsigned char)*s)) s++;
            if (*s++ != '=') return -1;
            while (isspace((unsigned char)*s)) s++;
            char quote = *s++;
            if (quote != '"' && quote != '\'') return -1;
            const char *e = strchr(s, quote);
            if (!e || (size_t)(e - s) >= sizeof t->values[0]) return -1;
            memcpy(t->values[t->count], s, (size_t)(e - s));
            decode_entities(t->values[t->count]);
            t->count++;
            s = e + 1;
        }
    }
}

/* Reads a whole file given by an engine path; NULL when it cannot be opened. */
static char *read_file(const char *path)
{
    char fs[4096];
    copy(fs, sizeof fs, path);
    for (char *c = fs; *c; c++) if (*c == '\\') *c = '/';
    FILE *f = fopen(fs, "rb");
    if (!f) return NULL;
    struct text t = { 0 };
    char buf[4096];
    size_t n;
    add(&t, "");
    while ((n = fread(buf, 1, sizeof buf - 1, f)) > 0)
    {
        buf[n] = 0;
        add(&t, buf);
    }
    fclose(f);
    return t.s;
}

/* ------------------------------------------------------------------ commissions */

struct var { char name[64]; char type[8]; char max[32]; };
struct master { char stamp[64]; char type[32]; };

struct commission
{
    char type[32];
    int has_card_id;
    char max_card_id[32];
    int var_count;
    struct var vars[MAX_VARS];
    int master_count;
    struct master masters[MAX_MASTERS];
};

/* Loads a commission file: 0, or 1 (not found), 7 (unknown transponder), 8 (invalid). */
static int load_commission(const char *path, struct commission *c)
{
    memset(c, 0, sizeof *c);
    char *xml = read_file(path);
    if (!xml) return 1;
    const char *p = xml;
    struct tag t;
    int rc = next_tag(&p, &t) == 1 && !t.closing && strcmp(t.name, "Commission") == 0 ? 0 : 8;
    const char *type = rc ? NULL : attr(&t, "transponder");
    if (!rc && !type) rc = 8;
    if (!rc && transponder_index(type) < 0) rc = 7;
    if (!rc) copy(c->type, sizeof c->type, transponders[transponder_index(type)].name);
    int r;
    while (!rc && (r = next_tag(&p, &t)) != 0)
    {
        if (r < 0) { rc = 8; break; }
        if (t.closing) continue;
        const char *name = attr(&t, "name"), *vtype = attr(&t, "type"), *max = attr(&t, "max");
        if (strcmp(t.name, "CardId") == 0)
        {
            if (!max || !is_digits(max)) rc = 8;
            else { c->has_card_id = 1; copy(c->max_card_id, sizeof c->max_card_id, max); }
        }
        else if (strcmp(t.name, "Var") == 0)
        {
            static const char *types[] = { "Hex", "Dec", "Bcd", "Ascii" };
            int k = 4;
            for (int i = 0; vtype && i < 4; i++) if (strcasecmp(vtype, types[i]) == 0) k = i;
            if (!name || !*name || k == 4 || !max || !is_digits(max) || c->var_count == MAX_VARS) rc = 8;
            else
            {
                struct var *v = &c->vars[c->var_count++];
                copy(v->name, sizeof v->name, name);
                copy(v->type, sizeof v->type, types[k]);
                copy(v->max, sizeof v->max, max);
            }
        }
        else if (strcmp(t.name, "Master") == 0)
        {
            const char *stamp = attr(&t, "stamp");
            if (!stamp || !is_hex(stamp) || c->master_count == MAX_MASTERS) rc = 8;
            else
            {
                struct master *m = &c->masters[c->master_count++];
                copy(m->stamp, sizeof m->stamp, stamp);
                copy(m->type, sizeof m->type, vtype);
            }
        }
    }
    free(xml);
    return rc;
}

/* Loads the '\x02'-separated commission files; returns the count or a negative status code. */
static int load_commissions(const wchar16 *files, struct commission *out)
{
    char *all = to_utf8(files);
    int count = 0, rc = 0;
    for (char *save = NULL, *path = strtok_r(all, SEP, &save); path; path = strtok_r(NULL, SEP, &save))
    {
        if (count == MAX_COMMISSIONS) { rc = 8; break; }
        if ((rc = load_commission(path, &out[count])) != 0) break;
        count++;
    }
    free(all);
    if (!rc && !count) rc = 1;
    return rc ? -rc : count;
}

/* The mask outputs both analysis and preparation give: card-ID flag, smallest max card ID, variables. */
static void describe(const struct commission *c, int count, uint8_t *has_card_id, intptr_t *max_card_id, intptr_t *var_data)
{
    const char *smallest = "";
    struct text vars = { 0 };
    for (int i = 0; i < count; i++)
    {
        if (c[i].has_card_id && (!*smallest || strtoull(c[i].max_card_id, NULL, 10) < strtoull(smallest, NULL, 10)))
            smallest = c[i].max_card_id;
        for (int k = 0; k < c[i].var_count; k++)
        {
            char item[128];
            snprintf(item, sizeof item, "%s" FIELD "%s" FIELD "%s", c[i].vars[k].name, c[i].vars[k].type, c[i].vars[k].max);
            add_item(&vars, item);
        }
    }
    if (has_card_id) *has_card_id = *smallest != 0;
    put(max_card_id, smallest);
    put(var_data, str(&vars));
    free(vars.s);
}

/* ------------------------------------------------------------------ state */

enum { CONNECTED = 0, NOT_CONNECTED = 1, AUTO_CONNECT = 2 };

struct card
{
    int present;
    char uid[32];
    char type[32];
    char card_id[32];
    int value_count;
    char names[MAX_VARS][64];
    char values[MAX_VARS][256];
    int segment_count;
    char segments[MAX_MASTERS][64];
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int connection = NOT_CONNECTED;
static int reader = -1;          /* the connected reader */
static int wanted_reader = -1;   /* AUTOCONNECT:name */
static uint8_t com_port;
static int loaded_count;
static struct commission loaded[MAX_COMMISSIONS];
static int memory_count[READER_COUNT];
static char memory[READER_COUNT][MAX_MEMORY][64];
static struct card field;
static int read_definition_loaded;
static char read_transponder[32];
static int read_count;
static char read_names[MAX_VARS][64];
static char language[32] = "en";

static int reader_can_code(int r, const struct commission *c, int count)
{
    for (int i = 0; i < count; i++)
        if (transponders[transponder_index(c[i].type)].legic && !readers[r].legic) return 0;
    return 1;
}

/* In AUTOCONNECT mode, connects the wanted reader, or the first that can code the commissions. */
static int resolve_auto_connect(const struct commission *c, int count)
{
    if (connection != AUTO_CONNECT) return connection == CONNECTED;
    for (int r = 0; r < READER_COUNT; r++)
    {
        if ((wanted_reader >= 0 && r != wanted_reader) || !reader_can_code(r, c, count)) continue;
        connection = CONNECTED;
        reader = r;
        com_port = 0;
        return 1;
    }
    return 0;
}

static void new_card(const char *type)
{
    memset(&field, 0, sizeof field);
    field.present = 1;
    copy(field.type, sizeof field.type, type);
    uint8_t bytes[16];
    int n = transponders[transponder_index(type)].uid_bytes;
    if (getrandom(bytes, (size_t)n, 0) != n)
        for (int i = 0; i < n; i++) bytes[i] = (uint8_t)rand();
    for (int i = 0; i < n; i++) sprintf(field.uid + 2 * i, "%02X", bytes[i]);
}

static int memory_has(const char *stamp)
{
    for (int i = 0; i < memory_count[reader]; i++)
        if (strcasecmp(memory[reader][i], stamp) == 0) return 1;
    return 0;
}

/* The first master token a loaded Legic commission needs and the reader's memory lacks. */
static const struct master *first_missing_master(void)
{
    for (int i = 0; i < loaded_count; i++)
        if (transponders[transponder_index(loaded[i].type)].legic)
            for (int k = 0; k < loaded[i].master_count; k++)
                if (!memory_has(loaded[i].masters[k].stamp)) return &loaded[i].masters[k];
    return NULL;
}

static int any_legic_loaded(void)
{
    for (int i = 0; i < loaded_count; i++)
        if (transponders[transponder_index(loaded[i].type)].legic) return 1;
    return 0;
}

#define LOCKED(body) do { pthread_mutex_lock(&lock); body; pthread_mutex_unlock(&lock); } while (0)

/* ------------------------------------------------------------------ exports: general */

void FreeWideChar(intptr_t s)
{
    free((void *)s);
}

intptr_t GetDLLVersion(void)
{
    return (intptr_t)to_utf16("1.0 (stand-in)");
}

void SetLanguage(const wchar16 *lang)
{
    char *s = to_utf8(lang);
    LOCKED(copy(language, sizeof language, s));
    free(s);
}

int32_t PerformRegistration(intptr_t parent)
{
    (void)parent;
    return 1;
}

int32_t CheckRegistration(void)
{
    return 1;
}

void ClearRegistration(void)
{
}

intptr_t GetCustomerCode(void)
{
    return (intptr_t)to_utf16("");
}

/* ------------------------------------------------------------------ exports: UID converters */

int32_t GetConverterIDs(intptr_t *ids)
{
    struct text t = { 0 };
    for (size_t i = 0; i < CONVERTER_COUNT; i++)
    {
        char id[8];
        snprintf(id, sizeof id, "%zu", i);
        add_item(&t, id);
    }
    put(ids, str(&t));
    free(t.s);
    return 0;
}

int32_t GetConverterName(uint8_t id, intptr_t *name)
{
    put(name, id < CONVERTER_COUNT ? converters[id].name : "");
    return id < CONVERTER_COUNT ? 0 : 1;
}

int32_t GetConverterDesc(uint8_t id, intptr_t *desc)
{
    put(desc, id < CONVERTER_COUNT ? converters[id].description : "");
    return id < CONVERTER_COUNT ? 0 : 1;
}

int32_t ConvertUID(uint8_t id, const wchar16 *uid, intptr_t *converted)
{
    char *u = to_utf8(uid), out[64] = "";
    int rc = 0;
    size_t n = strlen(u);
    if (id >= CONVERTER_COUNT) rc = 1;
    else if (!is_hex(u) || n % 2 || n > 32 || (id == 2 && n > 16)) rc = 2;
    else if (id == 0)
        for (size_t i = 0; i <= n; i++) out[i] = (char)toupper((unsigned char)u[i]);
    else if (id == 1)
        for (size_t i = 0; i < n; i += 2)
        {
            out[i] = (char)toupper((unsigned char)u[n - 2 - i]);
            out[i + 1] = (char)toupper((unsigned char)u[n - 1 - i]);
            out[i + 2] = 0;
        }
    else
        snprintf(out, sizeof out, "%llu", strtoull(u, NULL, 16));
    put(converted, out);
    free(u);
    return rc;
}

/* ------------------------------------------------------------------ exports: readers */

void GetRegisteredReaderNames(intptr_t *names)
{
    struct text t = { 0 };
    for (int i = 0; i < READER_COUNT; i++) add_item(&t, readers[i].name);
    put(names, str(&t));
    free(t.s);
}

int32_t IsPCSCReader(const wchar16 *name)
{
    char *n = to_utf8(name);
    const char *base = strncmp(n, "AUTOCONNECT:", 12) == 0 ? n + 12 : n;
    int r = reader_index(base);
    free(n);
    return r >= 0 && readers[r].pcsc ? 1 : 0;
}

int32_t ConnectReader(const wchar16 *name, uint8_t port, uint32_t baudRate, uint8_t stopBits, uint8_t dataBits, uint8_t parity)
{
    (void)baudRate; (void)stopBits; (void)dataBits; (void)parity;
    char *n = to_utf8(name);
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (strcmp(n, "AUTOCONNECT") == 0 || strncmp(n, "AUTOCONNECT:", 12) == 0)
    {
        int r = n[11] ? reader_index(n + 12) : -1;
        if (n[11] && r < 0) rc = 1;
        else { connection = AUTO_CONNECT; reader = -1; wanted_reader = r; }
    }
    else
    {
        int r = reader_index(n);
        if (r < 0) rc = 1;
        else { connection = CONNECTED; reader = r; wanted_reader = -1; com_port = readers[r].pcsc ? 0 : port; }
    }
    pthread_mutex_unlock(&lock);
    free(n);
    return rc;
}

int32_t CheckReaderConnection(void)
{
    int c;
    LOCKED(c = connection);
    return c;
}

void DisconnectReader(void)
{
    LOCKED(connection = NOT_CONNECTED; reader = -1; wanted_reader = -1);
}

int32_t GetConnectedComPort(uint8_t *port)
{
    int rc;
    LOCKED(rc = connection == CONNECTED ? 0 : 1; if (!rc && port) *port = com_port);
    return rc;
}

intptr_t GetReaderSNR(void)
{
    char sn[32] = "";
    pthread_mutex_lock(&lock);
    if (connection == CONNECTED)
    {
        /* A reader's serial number: fixed per reader model and port. */
        uint32_t h = 2166136261u;
        for (const char *c = readers[reader].name; *c; c++) h = (h ^ (uint8_t)*c) * 16777619u;
        h = (h ^ com_port) * 16777619u;
        snprintf(sn, sizeof sn, "%010u", h);
    }
    pthread_mutex_unlock(&lock);
    return (intptr_t)to_utf16(sn);
}

/* ------------------------------------------------------------------ exports: commissions */

int32_t AnalyzeCodingMask(const wchar16 *files, intptr_t *transType, uint8_t *hasCardId, intptr_t *maxCardId, intptr_t *varData)
{
    static struct commission c[MAX_COMMISSIONS];
    int rc = 0;
    pthread_mutex_lock(&lock);
    int count = load_commissions(files, c);
    if (count < 0) { rc = -count; count = 0; }
    struct text types = { 0 };
    for (int i = 0; i < count; i++) add_item(&types, c[i].type);
    put(transType, str(&types));
    describe(c, count, hasCardId, maxCardId, varData);
    pthread_mutex_unlock(&lock);
    free(types.s);
    return rc;
}

int32_t PrepareCoding(const wchar16 *files, intptr_t callback, intptr_t parent, int32_t *steps, uint8_t *hasCardId, intptr_t *maxCardId, intptr_t *varData)
{
    (void)callback; (void)parent;
    static struct commission c[MAX_COMMISSIONS];
    int rc = 0;
    pthread_mutex_lock(&lock);
    int count = load_commissions(files, c);
    if (count < 0) rc = -count;
    for (int i = 0; !rc && i < count; i++)
        for (int k = i + 1; k < count; k++)
            if (strcmp(c[i].type, c[k].type) == 0) rc = 10;
    if (!rc && connection == NOT_CONNECTED) rc = 2;
    if (!rc && connection == AUTO_CONNECT && !resolve_auto_connect(c, count)) rc = 11;
    if (!rc && !reader_can_code(reader, c, count)) rc = 3;

    /* A failed preparation leaves nothing loaded. */
    loaded_count = rc ? 0 : count;
    memcpy(loaded, c, sizeof loaded);
    int total = 0;
    for (int i = 0; i < loaded_count; i++) total += 1 + loaded[i].var_count;
    if (steps) *steps = total;
    describe(loaded, loaded_count, hasCardId, maxCardId, varData);
    pthread_mutex_unlock(&lock);
    return rc;
}

int32_t GetLoadedCommissionTransType(intptr_t *transType)
{
    struct text t = { 0 };
    int count;
    pthread_mutex_lock(&lock);
    count = loaded_count;
    for (int i = 0; i < loaded_count; i++) add_item(&t, loaded[i].type);
    pthread_mutex_unlock(&lock);
    put(transType, str(&t));
    free(t.s);
    return count ? 0 : 1;
}

int32_t GetCodingState(void)
{
    int state;
    LOCKED(state = connection == CONNECTED && loaded_count ? 1 : 0);
    return state;
}

int32_t AbortCoding(void)
{
    /* Coding runs synchronously, so there is never a coding to abort. */
    return 1;
}

/* ------------------------------------------------------------------ exports: coding */

/* Checks a value against its variable: 1 when it fits the type and max. */
static int value_fits(const struct var *v, const char *raw)
{
    char value[256];
    size_t n = 0;
    for (const char *s = raw; *s && n + 1 < sizeof value; s++) if (*s != ' ') value[n++] = *s;
    value[n] = 0;
    unsigned long long max = strtoull(v->max, NULL, 10);
    if (strcmp(v->type, "Ascii") == 0)
    {
        size_t chars = 0;
        for (const char *s = raw; *s; s++) if ((*s & 0xc0) != 0x80) chars++;
        return chars > 0 && chars <= max;
    }
    if (strcmp(v->type, "Hex") == 0)
    {
        if (!is_hex(value)) return 0;
        const char *s = value;
        while (*s == '0' && s[1]) s++;
        int first = isdigit((unsigned char)*s) ? *s - '0' : tolower((unsigned char)*s) - 'a' + 10;
        unsigned long long bits = (strlen(s) - 1) * 4 + (first > 7 ? 4 : first > 3 ? 3 : first > 1 ? 2 : first);
        return bits <= max;
    }
    if (!is_digits(value)) return 0;
    if (strcmp(v->type, "Bcd") == 0) return strlen(value) <= max;
    return strlen(value) <= 20 && strtoull(value, NULL, 10) <= max;
}

/* Codes the card: checks the card ID and variables, then codes a new card (fresh UID) in the field. */
static int sync_code(const wchar16 *cardIdW, const wchar16 *varDataW, char *error, size_t size)
{
    if (loaded_count && connection == AUTO_CONNECT) resolve_auto_connect(loaded, loaded_count);
    if (connection != CONNECTED || !loaded_count) return 3;
    if (loaded_count > 1) return 5;
    const struct commission *c = &loaded[0];

    char *cardId = to_utf8(cardIdW), *varData = to_utf8(varDataW);
    int rc = 0;
    if (c->has_card_id && *cardId &&
        (!is_digits(cardId) || strlen(cardId) > 20 || strtoull(cardId, NULL, 10) > strtoull(c->max_card_id, NULL, 10)))
        rc = 1;

    struct card card = { 0 };
    for (char *save = NULL, *item = rc ? NULL : strtok_r(varData, SEP, &save); item; item = strtok_r(NULL, SEP, &save))
    {
        char *value = strchr(item, '\x03');
        if (!value || strchr(value + 1, '\x03'))
        {
            snprintf(error, size, "Invalid var data item '%s'.", item);
            rc = 2;
            break;
        }
        *value++ = 0;
        int k;
        for (k = 0; k < c->var_count && strcmp(c->vars[k].name, item) != 0; k++) ;
        if (k == c->var_count) { snprintf(error, size, "Variable '%s' is not part of the loaded commission.", item); rc = 2; break; }
        if (!value_fits(&c->vars[k], value)) { snprintf(error, size, "Value of variable '%s' does not fit its type %s (max %s).", item, c->vars[k].type, c->vars[k].max); rc = 2; break; }
        copy(card.names[k], sizeof card.names[k], item);
        copy(card.values[k], sizeof card.values[k], value);
    }
    for (int k = 0; !rc && k < c->var_count; k++)
        if (!card.names[k][0]) { snprintf(error, size, "No value for variable '%s'.", c->vars[k].name); rc = 2; }

    if (!rc)
    {
        new_card(c->type);
        copy(field.card_id, sizeof field.card_id, c->has_card_id ? cardId : "");
        field.value_count = c->var_count;
        memcpy(field.names, card.names, sizeof card.names);
        memcpy(field.values, card.values, sizeof card.values);
        field.segment_count = c->master_count;
        for (int k = 0; k < c->master_count; k++) copy(field.segments[k], sizeof field.segments[k], c->masters[k].stamp);
    }
    free(cardId);
    free(varData);
    return rc;
}

int32_t SyncCode(const wchar16 *cardId, const wchar16 *varData, intptr_t *cardUid, intptr_t *cardIdAfterCode, intptr_t *errorMessage)
{
    char error[256] = "";
    pthread_mutex_lock(&lock);
    int rc = sync_code(cardId, varData, error, sizeof error);
    put(cardUid, rc ? "" : field.uid);
    put(cardIdAfterCode, "");
    put(errorMessage, error);
    pthread_mutex_unlock(&lock);
    return rc;
}

int32_t SyncCodeExtraInfo(const wchar16 *cardId, const wchar16 *varData, intptr_t *cardUid, intptr_t *transponderTypeAfterCode,
                          intptr_t *userInput, int32_t *chipType, int32_t *chipVersion, intptr_t *laserParametersFront,
                          intptr_t *laserParametersBack, intptr_t *errorMessage)
{
    char error[256] = "";
    struct text inputs = { 0 };
    pthread_mutex_lock(&lock);
    int rc = sync_code(cardId, varData, error, sizeof error);
    if (!rc)
    {
        /* The inputs the coding used: the card ID and each variable, as "type\x03name\x03value\x03source". */
        char item[512];
        if (field.card_id[0])
        {
            snprintf(item, sizeof item, "CARDIDNUMBER" FIELD FIELD "%s" FIELD "HUMAN", field.card_id);
            add_item(&inputs, item);
        }
        for (int k = 0; k < field.value_count; k++)
        {
            snprintf(item, sizeof item, "VARDATA" FIELD "%s" FIELD "%s" FIELD "HUMAN", field.names[k], field.values[k]);
            add_item(&inputs, item);
        }
    }
    put(cardUid, rc ? "" : field.uid);
    put(transponderTypeAfterCode, rc ? "" : field.type);
    put(userInput, str(&inputs));
    if (chipType) *chipType = 0;
    if (chipVersion) *chipVersion = 0;
    put(laserParametersFront, "");
    put(laserParametersBack, "");
    put(errorMessage, error);
    pthread_mutex_unlock(&lock);
    free(inputs.s);
    return rc;
}

/* ------------------------------------------------------------------ exports: cards in the field */

static int search(const wchar16 *transType, intptr_t *transDesc, int extra)
{
    char *type = to_utf8(transType);
    struct text t = { 0 };
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (connection == AUTO_CONNECT) resolve_auto_connect(loaded, loaded_count);
    if (connection != CONNECTED) rc = 1;
    else if (*type && transponder_index(type) < 0) rc = 3;
    else
    {
        /* With no card yet, a blank card of the searched (or loaded) type lies in the field. */
        if (!field.present && (*type || loaded_count)) new_card(*type ? transponders[transponder_index(type)].name : loaded[0].type);
        if (field.present && (!*type || strcasecmp(field.type, type) == 0))
        {
            char item[128];
            snprintf(item, sizeof item, extra ? "%s" FIELD "%s" FIELD FIELD "0" FIELD "0" : "%s" FIELD "%s" FIELD, field.uid, field.type);
            add_item(&t, item);
        }
    }
    pthread_mutex_unlock(&lock);
    put(transDesc, str(&t));
    free(t.s);
    free(type);
    return rc;
}

int32_t SearchCards(const wchar16 *transType, intptr_t *transDesc)
{
    return search(transType, transDesc, 0);
}

int32_t SearchCardsExtraInfo(const wchar16 *transType, intptr_t *transDesc)
{
    return search(transType, transDesc, 1);
}

int32_t LoadReadDefinition(const wchar16 *file)
{
    char *path = to_utf8(file);
    char *xml = read_file(path);
    free(path);
    if (!xml) return 1;
    const char *p = xml;
    struct tag t;
    const char *type;
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (next_tag(&p, &t) != 1 || t.closing || strcmp(t.name, "ReadDefinition") != 0 ||
        !(type = attr(&t, "transponder")) || transponder_index(type) < 0)
        rc = 2;
    else
    {
        copy(read_transponder, sizeof read_transponder, transponders[transponder_index(type)].name);
        read_count = 0;
        int r;
        while ((r = next_tag(&p, &t)) != 0)
        {
            if (r < 0) { rc = 2; break; }
            if (!t.closing && strcmp(t.name, "Read") == 0 && attr(&t, "name") && read_count < MAX_VARS)
                copy(read_names[read_count++], sizeof read_names[0], attr(&t, "name"));
        }
    }
    read_definition_loaded = !rc;
    pthread_mutex_unlock(&lock);
    free(xml);
    return rc;
}

int32_t ReadCard(intptr_t *readData)
{
    struct text t = { 0 };
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (connection == AUTO_CONNECT) resolve_auto_connect(loaded, loaded_count);
    if (!read_definition_loaded) rc = 2;
    else if (connection != CONNECTED) rc = 3;
    else if (!field.present || strcmp(field.type, read_transponder) != 0) rc = 5;
    for (int i = 0; !rc && i < read_count; i++)
    {
        const char *value = NULL;
        if (strcmp(read_names[i], "CardId") == 0 && field.card_id[0]) value = field.card_id;
        for (int k = 0; !value && k < field.value_count; k++)
            if (strcmp(field.names[k], read_names[i]) == 0) value = field.values[k];
        if (!value) { rc = 6; break; }
        add_item(&t, read_names[i]);
        add(&t, FIELD);
        add(&t, value);
    }
    pthread_mutex_unlock(&lock);
    put(readData, rc ? "" : str(&t));
    free(t.s);
    return rc;
}

/* ------------------------------------------------------------------ exports: Legic masters */

int32_t ReadLegicMaster(void)
{
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (connection == AUTO_CONNECT) resolve_auto_connect(loaded, loaded_count);
    const struct master *m;
    if (connection != CONNECTED) rc = 3;
    else if (!readers[reader].legic) rc = 1;
    else if (!(m = first_missing_master())) rc = 2;
    else if (memory_count[reader] == MAX_MEMORY) rc = 4;
    else copy(memory[reader][memory_count[reader]++], sizeof memory[0][0], m->stamp);
    pthread_mutex_unlock(&lock);
    return rc;
}

int32_t ReadLegicMasterMemory(intptr_t *masters)
{
    struct text t = { 0 };
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (connection != CONNECTED || !readers[reader].legic) rc = 1;
    for (int i = 0; !rc && i < memory_count[reader]; i++) add_item(&t, memory[reader][i]);
    pthread_mutex_unlock(&lock);
    put(masters, str(&t));
    free(t.s);
    return rc;
}

int32_t CheckLegicMasters(intptr_t *missingMasters)
{
    struct text t = { 0 };
    int rc = 0;
    pthread_mutex_lock(&lock);
    if (connection != CONNECTED) rc = 3;
    else if (!readers[reader].legic) rc = 1;
    else if (!any_legic_loaded()) rc = 2;
    for (int i = 0; !rc && i < loaded_count; i++)
        if (transponders[transponder_index(loaded[i].type)].legic)
            for (int k = 0; k < loaded[i].master_count; k++)
                if (!memory_has(loaded[i].masters[k].stamp))
                {
                    char item[128];
                    snprintf(item, sizeof item, "%s" FIELD "%s", loaded[i].masters[k].stamp, loaded[i].masters[k].type);
                    add_item(&t, item);
                }
    pthread_mutex_unlock(&lock);
    put(missingMasters, str(&t));
    free(t.s);
    return rc;
}

int32_t ReadLegicAdvantStamp(uint8_t segment, intptr_t *stamp)
{
    int rc = 0;
    const char *s = "";
    pthread_mutex_lock(&lock);
    if (connection != CONNECTED || !readers[reader].legic) rc = 1;
    else if (!field.present || strcmp(field.type, "LegicAdvant") != 0) rc = 3;
    else if (segment < 1 || segment > field.segment_count) rc = 4;
    else s = field.segments[segment - 1];
    put(stamp, s);
    pthread_mutex_unlock(&lock);
    return rc;
}
