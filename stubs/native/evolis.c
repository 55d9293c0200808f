/*
 * Stand-in (plain) for the Evolis printer library, libevolis (Mono loads libevolis.so for
 * DllImport("evolis")): evolis_open_with_mode, evolis_close, evolis_get_state,
 * evolis_set_card_pos and evolis_version as Quanedex.PrinterSdk's EvolisSdk declares them.
 * A printer opens when the spooler list (WINSPOOL_PRINTERS, see spooler.h) holds it with an
 * Evolis driver. It answers like an idle, ready device (major READY, minor PRINTER_READY) unless
 * the spooler list gives it a status, and it keeps where its card is, per printer, across handles
 * (each SDK call in the program opens its own). Numbers follow the SDK's enums: CardPos
 * Insert..Scan = 0..7, MajorState Off/Ready/Warning/Error = 0..3, MinorState by position, return
 * codes as in ReturnCode.cs (0 = OK, negative = error).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

enum { POS_INSERT, POS_INSERTBACK, POS_INSERTEJECT, POS_EJECT, POS_REJECT, POS_CONTACT, POS_CONTACTLESS, POS_SCAN };
enum { MAJOR_OFF, MAJOR_READY, MAJOR_WARNING, MAJOR_ERROR };
enum { MINOR_PRINTER_OFFLINE = 1, MINOR_PRINTER_READY = 6, MINOR_BUSY = 8, MINOR_INTERNAL_ERROR = 9 };
enum { EVOLIS_RC_OK = 0, EVOLIS_RC_EPARAMS = -6, EVOLIS_RC_PRINTER_ENOCOM = -91 };

/* Where a card is: none, or one of the CardPos stations it was moved to. */
#define NO_CARD (-1)

struct device
{
    char name[SPOOLER_NAME_MAX];
    int card;
    struct device *next;
};

struct printer
{
    uint32_t magic;
    struct device *device;
};

#define PRINTER_MAGIC 0x45564f4cu /* "EVOL" */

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

static struct printer *checked(void *handle)
{
    struct printer *p = handle;
    return p && p->magic == PRINTER_MAGIC ? p : NULL;
}

void *evolis_open_with_mode(const char *name, int mode)
{
    (void)mode;
    struct spooler_printer pr;
    if (!spooler_find(name, &pr) || strncasecmp(pr.driver, "Evolis", 6) != 0) return NULL;
    pthread_mutex_lock(&lock);
    struct printer *p = calloc(1, sizeof *p);
    p->magic = PRINTER_MAGIC;
    p->device = device_for(pr.name);
    pthread_mutex_unlock(&lock);
    return p;
}

void evolis_close(void *handle)
{
    struct printer *p = checked(handle);
    if (!p) return;
    p->magic = 0;
    free(p);
}

int32_t evolis_get_state(void *handle, uint32_t *major, uint32_t *minor)
{
    struct printer *p = checked(handle);
    if (!p || !major || !minor) return EVOLIS_RC_EPARAMS;
    struct spooler_printer pr;
    if (!spooler_find(p->device->name, &pr)) return EVOLIS_RC_PRINTER_ENOCOM;
    switch (spooler_state(pr.status))
    {
    case SPOOLER_OFFLINE: *major = MAJOR_OFF; *minor = MINOR_PRINTER_OFFLINE; break;
    case SPOOLER_ERROR: *major = MAJOR_ERROR; *minor = MINOR_INTERNAL_ERROR; break;
    case SPOOLER_BUSY: *major = MAJOR_WARNING; *minor = MINOR_BUSY; break;
    default: *major = MAJOR_READY; *minor = MINOR_PRINTER_READY; break;
    }
    return EVOLIS_RC_OK;
}

int32_t evolis_set_card_pos(void *handle, int32_t pos)
{
    struct printer *p = checked(handle);
    if (!p || pos < POS_INSERT || pos > POS_SCAN) return EVOLIS_RC_EPARAMS;
    struct spooler_printer pr;
    if (!spooler_find(p->device->name, &pr) || spooler_state(pr.status) == SPOOLER_OFFLINE)
        return EVOLIS_RC_PRINTER_ENOCOM;
    pthread_mutex_lock(&lock);
    /* A move to a station takes the card inside there, or feeds one; eject and reject send it out. */
    p->device->card = pos == POS_EJECT || pos == POS_REJECT || pos == POS_INSERTEJECT ? NO_CARD : pos;
    pthread_mutex_unlock(&lock);
    return EVOLIS_RC_OK;
}

const char *evolis_version(void)
{
    return "stand-in 1.0";
}
