/*
 * Stand-in (plain) for the JVC CX printer libraries of a 64-bit process (Quanedex.PrinterSdk's
 * Cx7000Sdk loads them by name through kernel32's LoadLibraryEx, whose stand-in opens
 * lib<name>.so): built once per model, -DMODEL="CX 7000" as libPCP21CT64.so and "CX 7600" as
 * libPCP25CT64.so, with the CXCMD_* calls Cx7000Sdk binds. The printers are the spooler's
 * (WINSPOOL_PRINTERS, see spooler.h) with a driver starting with the model; ScanPrinter finds the
 * first and gives it slot 1 and its place in the list (from 1) as id. Each answers like an idle,
 * ready device unless the spooler list gives it a status, and keeps where its card is, per printer
 * across loads. Positions are Cx7000Sdk's POS_* (POS_CARD_OUTLET sends the card out); ReadPosition
 * gives byte 0 = 0x04 without a card and byte 7 = position. Errors are negated codes of
 * Cx7000Sdk.Messages: no printer found, offline, hardware (error), busy, no card, command
 * sequence (load with a card inside), illegal field (bad position; no mode pages are kept).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

#define RC_NO_PRINTER (-0x09000002)
#define RC_OFFLINE (-0x02000006)
#define RC_HARDWARE (-0x01044400)
#define RC_BUSY (-0x0102D300)
#define RC_NO_CARD (-0x0102D000)
#define RC_SEQUENCE (-0x01052A00)
#define RC_ILLEGAL_FIELD (-0x01052400)

enum { POS_RETRANSFER, POS_CONTACT_IC, POS_CONTACTLESS_IC, POS_MAGNET, POS_CARD_OUTLET };
#define NO_CARD (-1)
#define SLOT 1

struct device
{
    char name[SPOOLER_NAME_MAX];
    int card;
    struct device *next;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct device *devices;

/* The printer at place *id of the spooler list, or with *id 0 the first, when it is this model. */
static int printer_at(int *id, struct spooler_printer *pr)
{
    for (int i = *id ? *id : 1; spooler_lookup(NULL, i, pr); i++)
    {
        if (strncasecmp(pr->driver, MODEL, strlen(MODEL)) == 0) return *id = i;
        if (*id) return 0;
    }
    return 0;
}

/* The device's state as a return code; *device is its kept state. */
static int state(int slot, int id, struct device **device)
{
    struct spooler_printer pr;
    if (slot != SLOT || id <= 0 || !printer_at(&id, &pr)) return RC_NO_PRINTER;
    pthread_mutex_lock(&lock);
    struct device *d = devices;
    while (d && strcasecmp(d->name, pr.name) != 0) d = d->next;
    if (!d)
    {
        d = calloc(1, sizeof *d);
        strcpy(d->name, pr.name);
        d->card = NO_CARD;
        d->next = devices;
        devices = d;
    }
    pthread_mutex_unlock(&lock);
    *device = d;
    static const int codes[] = { [SPOOLER_READY] = 0, [SPOOLER_BUSY] = RC_BUSY,
                                 [SPOOLER_ERROR] = RC_HARDWARE, [SPOOLER_OFFLINE] = RC_OFFLINE };
    return codes[spooler_state(pr.status)];
}

int32_t CXCMD_ScanPrinter(int32_t *slot, int32_t *id)
{
    struct spooler_printer pr;
    struct device *d;
    int found = 0;
    if (!printer_at(&found, &pr)) return RC_NO_PRINTER;
    if (state(SLOT, found, &d) == RC_OFFLINE) return RC_OFFLINE;
    *slot = SLOT;
    *id = found;
    return 0;
}

int32_t CXCMD_CheckIfConnected(int32_t *slot, int32_t *id)
{
    struct device *d;
    int rc = state(*slot, *id, &d);
    return rc != RC_NO_PRINTER && rc != RC_OFFLINE;
}

int32_t CXCMD_TestUnitReady(int32_t slot, int32_t id)
{
    struct device *d;
    return state(slot, id, &d);
}

int32_t CXCMD_ReadPosition(int32_t slot, int32_t id, uint8_t *pos)
{
    struct device *d;
    int rc = state(slot, id, &d);
    if (rc) return rc;
    memset(pos, 0, 8);
    pos[0] = d->card == NO_CARD ? 0x04 : 0;
    pos[7] = d->card == NO_CARD ? 0 : (uint8_t)d->card;
    return 0;
}

/* Load feeds a card from the hopper, Move moves the one inside. */
static int32_t transport(int32_t slot, int32_t id, int32_t dest, int load)
{
    struct device *d;
    int rc = state(slot, id, &d);
    if (rc) return rc;
    if (dest < POS_RETRANSFER || dest > POS_CARD_OUTLET) return RC_ILLEGAL_FIELD;
    pthread_mutex_lock(&lock);
    if (load != (d->card == NO_CARD)) rc = load ? RC_SEQUENCE : RC_NO_CARD;
    else d->card = dest == POS_CARD_OUTLET ? NO_CARD : dest;
    pthread_mutex_unlock(&lock);
    return rc;
}

int32_t CXCMD_LoadCard(int32_t slot, int32_t id, int32_t dest, int32_t flip, int32_t filmInit, int32_t imFlag)
{
    (void)flip; (void)filmInit; (void)imFlag;
    return transport(slot, id, dest, 1);
}

int32_t CXCMD_MoveCard(int32_t slot, int32_t id, int32_t dest, int32_t flip, int32_t filmInit, int32_t imFlag)
{
    (void)flip; (void)filmInit; (void)imFlag;
    return transport(slot, id, dest, 0);
}

/* Product id (bytes 16-31) is the model; contact IC and antenna (bytes 41, 43) are installed. */
int32_t CXCMD_StandardInquiry(int32_t slot, int32_t id, uint8_t *data)
{
    struct device *d;
    int rc = state(slot, id, &d);
    if (rc == RC_NO_PRINTER || rc == RC_OFFLINE) return rc;
    memset(data, ' ', 96);
    memset(data + 40, 0, 10);
    data[41] = data[43] = 1;
    memcpy(data + 16, MODEL, strlen(MODEL));
    return 0;
}

int32_t CXCMD_ModeSense(int32_t slot, int32_t id, int32_t pc, int32_t page, uint8_t *data)
{
    (void)pc; (void)page; (void)data;
    struct device *d;
    int rc = state(slot, id, &d);
    return rc ? rc : RC_ILLEGAL_FIELD;
}

int32_t CXCMD_ModeSelect(int32_t slot, int32_t id, int32_t pc, int32_t page, uint8_t *data)
{
    return CXCMD_ModeSense(slot, id, pc, page, data);
}
