/*
 * Stand-in (plain) for the Seaory printer library, SeaorySDK.dll (Quanedex.PrinterSdk's SeaorySdk
 * loads it by its Windows path through kernel32's LoadLibraryEx, whose stand-in opens
 * libSeaorySDK.so): the SOY_PR_* calls SeaorySdk binds. A printer is the spooler's printer of that
 * name (WINSPOOL_PRINTERS, see spooler.h) with a Seaory driver. It answers like an idle, ready
 * device unless the spooler list gives it a status, and keeps where its card is, per printer across
 * loads. Strings are UTF-16 (CharSet.Unicode). Codes are those Seaory/Helpers.cs maps: 0 success;
 * offline or unknown printer 0x000100A3 (firmware task not created), error 0x00010021 (cover
 * open), busy 0x000100A4 (command rejected), no card 0x00011014, unsupported command 0x000100A1,
 * bad parameter 0x000100A2. Commands: 2 contact and 3 contactless (feed a card when none is
 * inside), 6 and 7 send the card out; card positions as SeaorySdk's CARD_POS_*.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

#define SOY_OK 0u
#define SOY_COVER_OPEN 0x00010021u
#define SOY_UNSUPPORTED 0x000100A1u
#define SOY_BAD_PARAM 0x000100A2u
#define SOY_NO_TASK 0x000100A3u
#define SOY_REJECTED 0x000100A4u
#define SOY_NO_CARD 0x00011014u

enum { INFO_MODEL_NAME = 1, INFO_CARD_POSITION = 4 };
enum { CARD_POS_OUT_OF_PRINTER = 0, CARD_POS_CONTACT = 9, CARD_POS_CONTACTLESS = 10 };

struct device
{
    char name[SPOOLER_NAME_MAX];
    unsigned card; /* CARD_POS_* */
    struct device *next;
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct device *devices;

/* Finds the printer (UTF-16 name) and gives its state code; *device is its kept state. */
static uint32_t lookup(const wchar16 *printer, struct spooler_printer *pr, struct device **device)
{
    char name[SPOOLER_NAME_MAX];
    to_utf8(printer, name, sizeof name);
    if (!spooler_find(name, pr) || strncasecmp(pr->driver, "Seaory", 6) != 0) return SOY_NO_TASK;
    pthread_mutex_lock(&lock);
    struct device *d = devices;
    while (d && strcasecmp(d->name, pr->name) != 0) d = d->next;
    if (!d)
    {
        d = calloc(1, sizeof *d);
        strcpy(d->name, pr->name);
        d->next = devices;
        devices = d;
    }
    pthread_mutex_unlock(&lock);
    *device = d;
    static const uint32_t codes[] = { [SPOOLER_READY] = SOY_OK, [SPOOLER_BUSY] = SOY_REJECTED,
                                      [SPOOLER_ERROR] = SOY_COVER_OPEN, [SPOOLER_OFFLINE] = SOY_NO_TASK };
    return codes[spooler_state(pr->status)];
}

uint32_t SOY_PR_ExecCommandW(const wchar16 *printer, uint32_t command)
{
    struct spooler_printer pr;
    struct device *d;
    uint32_t rc = lookup(printer, &pr, &d);
    if (rc != SOY_OK) return rc;
    pthread_mutex_lock(&lock);
    if (command == 2 || command == 3)
        d->card = command == 2 ? CARD_POS_CONTACT : CARD_POS_CONTACTLESS;
    else if (command == 6 || command == 7)
        rc = d->card == CARD_POS_OUT_OF_PRINTER ? SOY_NO_CARD : (d->card = CARD_POS_OUT_OF_PRINTER, SOY_OK);
    else
        rc = SOY_UNSUPPORTED;
    pthread_mutex_unlock(&lock);
    return rc;
}

uint32_t SOY_PR_GetPrinterInfoW(const wchar16 *printer, uint32_t infoType, wchar16 *info)
{
    struct spooler_printer pr;
    struct device *d;
    uint32_t rc = lookup(printer, &pr, &d);
    if (rc != SOY_OK) return rc;
    char text[SPOOLER_NAME_MAX];
    if (infoType == INFO_MODEL_NAME) strcpy(text, pr.driver);
    else if (infoType == INFO_CARD_POSITION) snprintf(text, sizeof text, "%u", d->card);
    else return SOY_BAD_PARAM;
    to_utf16(text, info, SPOOLER_NAME_MAX);
    return SOY_OK;
}

uint32_t SOY_PR_GetPrinterStatusW(const wchar16 *printer, uint32_t *status)
{
    struct spooler_printer pr;
    struct device *d;
    return *status = lookup(printer, &pr, &d);
}

/* An idle device has nothing to wait for: the status as it is now. */
uint32_t SOY_PR_WaitPrinterBusyW(const wchar16 *printer, uint32_t *status)
{
    return SOY_PR_GetPrinterStatusW(printer, status);
}

uint32_t SOY_PR_GetPrinterWarningW(const wchar16 *printer, uint32_t *warning)
{
    struct spooler_printer pr;
    struct device *d;
    *warning = 0;
    return lookup(printer, &pr, &d);
}

uint32_t SOY_PR_SdkVersionW(wchar16 *version)
{
    to_utf16("stand-in 1.0", version, 32);
    return SOY_OK;
}
