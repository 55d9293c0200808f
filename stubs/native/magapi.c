/*
 * Stand-in (plain) for the Magicard printer library, magapi.dll (Mono loads libmagapi.dll.so):
 * the ID_* session calls Quanedex.PrinterSdk's Magicard class makes. A session opens on a printer
 * device context from the CreateDC stand-in (gdi32.c) whose spooler entry (WINSPOOL_PRINTERS, see
 * spooler.h) has a Magicard or PriceCardPro driver; the printer family follows from the driver name
 * ("360" RioPro360, "Enduro", "Rio"/PriceCardPro Rio, "Aota"; other models are not identified).
 * Connected by USB, it answers like an idle, ready device unless the spooler list gives it a
 * status, and keeps, per printer across sessions, where its card is. Numbers follow
 * MagicardSdk.cs and MagicardTypes.cs (CardPosition Eject=0, Reject, ContactEncoder,
 * ContactlessEncoder, MagEncoder; PrinterType None=0, Enduro, Rio, RioPro360, Aota).
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

#define STATUS_READY 0
#define STATUS_BUSY 1
#define STATUS_ERROR 2
#define STATUS_OFFLINE 3
#define RETURN_SUCCESS 0
#define RETURN_DRIVER_NOT_COMPLIANT (-4)
#define RETURN_OPEN_PRINTER_ERROR (-5)
#define RETURN_PARAM_ERROR (-11)
#define RETURN_INVALID_SESSION (-12)
#define PORT_USB 1

enum { POS_EJECT, POS_REJECT, POS_CONTACT, POS_CONTACTLESS, POS_MAG };
enum { TYPE_NONE, TYPE_ENDURO, TYPE_RIO, TYPE_RIOPRO360, TYPE_AOTA };

#define NO_CARD (-1)

struct sdk_version { int32_t major, minor, build, private_; };

struct device
{
    char name[SPOOLER_NAME_MAX];
    int card;
    struct device *next;
};

struct session
{
    uint32_t magic;
    struct device *device;
    int type;
};

#define SESSION_MAGIC 0x4d414753u /* "MAGS" */

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct device *devices;

static struct device *device_for(const char *name)
{
    for (struct device *d = devices; d; d = d->next)
        if (strcasecmp(d->name, name) == 0) return d;
    struct device *d = calloc(1, sizeof *d);
    strcpy(d->name, name);
    d->card = NO_CARD;
    d->next = devices;
    devices = d;
    return d;
}

static struct session *checked(intptr_t session)
{
    struct session *s = (struct session *)session;
    return s && s->magic == SESSION_MAGIC ? s : NULL;
}

static int printer_type(const char *driver)
{
    if (strstr(driver, "360")) return TYPE_RIOPRO360;
    if (strcasestr(driver, "Enduro")) return TYPE_ENDURO;
    if (strcasestr(driver, "Rio") || strncasecmp(driver, "PriceCardPro", 12) == 0) return TYPE_RIO;
    if (strcasestr(driver, "Aota")) return TYPE_AOTA;
    return TYPE_NONE;
}

int32_t ID_OpenSession(const struct spooler_dc *hdc, intptr_t *session, uint8_t flags)
{
    (void)flags;
    if (!session) return RETURN_PARAM_ERROR;
    *session = 0;
    struct spooler_printer pr;
    if (!hdc || hdc->magic != SPOOLER_DC_MAGIC || !spooler_find(hdc->device, &pr)) return RETURN_OPEN_PRINTER_ERROR;
    if (strncasecmp(pr.driver, "Magicard", 8) != 0 && strncasecmp(pr.driver, "PriceCardPro", 12) != 0)
        return RETURN_DRIVER_NOT_COMPLIANT;
    pthread_mutex_lock(&lock);
    struct session *s = calloc(1, sizeof *s);
    s->magic = SESSION_MAGIC;
    s->device = device_for(pr.name);
    s->type = printer_type(pr.driver);
    pthread_mutex_unlock(&lock);
    *session = (intptr_t)s;
    return RETURN_SUCCESS;
}

int32_t ID_CloseSession(intptr_t session)
{
    struct session *s = checked(session);
    if (!s) return RETURN_INVALID_SESSION;
    s->magic = 0;
    free(s);
    return RETURN_SUCCESS;
}

int32_t ID_PrinterStatus(intptr_t session)
{
    struct session *s = checked(session);
    if (!s) return RETURN_INVALID_SESSION;
    struct spooler_printer pr;
    if (!spooler_find(s->device->name, &pr)) return STATUS_OFFLINE;
    switch (spooler_state(pr.status))
    {
    case SPOOLER_OFFLINE: return STATUS_OFFLINE;
    case SPOOLER_ERROR: return STATUS_ERROR;
    case SPOOLER_BUSY: return STATUS_BUSY;
    default: return STATUS_READY;
    }
}

int32_t ID_PrinterType(intptr_t session)
{
    struct session *s = checked(session);
    return s ? s->type : TYPE_NONE;
}

int32_t ID_ConnectionType(intptr_t session)
{
    return checked(session) ? PORT_USB : 0;
}

int32_t ID_SDKVersion(intptr_t session, struct sdk_version *version)
{
    (void)session;
    if (!version) return RETURN_PARAM_ERROR;
    version->major = 1;
    version->minor = 0;
    version->build = 0;
    version->private_ = 0;
    return RETURN_SUCCESS;
}

/* Card moves: the device must not be offline; the card goes to the station or out. */
static int32_t move(intptr_t session, int position)
{
    struct session *s = checked(session);
    if (!s) return RETURN_INVALID_SESSION;
    if (ID_PrinterStatus(session) == STATUS_OFFLINE) return STATUS_OFFLINE;
    pthread_mutex_lock(&lock);
    s->device->card = position == POS_EJECT || position == POS_REJECT ? NO_CARD : position;
    pthread_mutex_unlock(&lock);
    return RETURN_SUCCESS;
}

int32_t ID_FeedCard(intptr_t session, uint8_t mode, uint8_t param)
{
    (void)param;
    /* mode: 0 chip encoder, 1 contactless encoder (MagicardSdk.POS_*). */
    if (mode > 1) return RETURN_PARAM_ERROR;
    return move(session, mode == 1 ? POS_CONTACTLESS : POS_CONTACT);
}

int32_t ID_EjectCard(intptr_t session)
{
    return move(session, POS_EJECT);
}

int32_t ID_MoveCard(intptr_t session, uint8_t position)
{
    if (position > POS_MAG) return RETURN_PARAM_ERROR;
    return move(session, position);
}
