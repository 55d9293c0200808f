/*
 * Stand-in (plain) for the IDP SMART-70 printer library, SmartComm70.dll (Mono loads
 * libSmartComm70.dll.so): the Smart70_* calls Quanedex.PrinterSdk's IdpS70 reaches (device list,
 * open/close, connected modules, module status and readiness, preemption, CardMove2,
 * CardMovePosition, CardEject). The devices are the spooler's printers (WINSPOOL_PRINTERS, see
 * spooler.h) with an "IDP SMART-70 Card Printer" driver; a device's id is its printer name. Each
 * has a hopper (module 0x10) and a printer (0x40) and answers like an idle, ready device unless
 * the spooler list gives it a status. It keeps, per device across handles, the preemption it
 * granted and where its card is (module and position). Structures as in S70Structs.cs: strings
 * are fixed UTF-16 buffers. Return codes: 0 success, 0x8000xxxx errors as in IdpS70Sdk.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

#define SM_SUCCESS 0u
#define SM_F_NODEVICE 0x80000000u
#define SM_F_INVALIDBUFFER 0x80000002u
#define SM_F_NOTEXISTDEVICE 0x80000003u
#define SM_F_INVALIDPARAM 0x80000004u
#define SM_F_OPENFAILED 0x80000005u
#define SM_F_INVALIDHANDLE 0x80000008u
#define SM_F_PREEMPTION 0x80000350u

#define MAX_DEVICES 16
#define MAX_MODULES 10
#define ID_CHARS 256

#define MODULE_HOPPER 0x10
#define MODULE_PRINTER 0x40

/* Module status bits (IdpS70SdkConsts): hopper S7IS_*, printer S7PS_*. */
#define S7IS_S_READY 0x00010000LL
#define S7IS_M_PROCESSING 0x00020000LL
#define S7IS_E_CARDOUT 0x200000000LL
#define S7PS_M_CARDMOVE 0x00000002LL
#define S7PS_S_READY 0x00000800LL
#define S7PS_S_DETECTCARD 0x02000000LL
#define S7PS_E_CARDMOVE 0x000000200000000LL

static const char *IDP_DRIVER = "IDP SMART-70 Card Printer";

struct s70_printer_item { wchar16 id[ID_CHARS]; };
struct s70_printer_list { int32_t count; struct s70_printer_item items[MAX_DEVICES]; };
struct s70_dev_conn_list { int32_t count; uint8_t devices[MAX_MODULES]; };

struct device
{
    char id[SPOOLER_NAME_MAX];
    intptr_t preemption;    /* 0 = free */
    void *holder;           /* the handle that holds it */
    uint8_t card_module;    /* 0 = no card inside */
    int32_t card_position;
    struct device *next;
};

struct handle
{
    uint32_t magic;
    struct device *device;
};

#define HANDLE_MAGIC 0x53373044u /* "S70D" */

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct device *devices;
static intptr_t next_preemption = 0x100;

/* Looks the device up in the spooler list; returns its spooler entry when it is an S70. */
static int find_printer(const char *id, struct spooler_printer *pr)
{
    return spooler_find(id, pr) && strncasecmp(pr->driver, IDP_DRIVER, strlen(IDP_DRIVER)) == 0;
}

static struct device *device_for(const char *id)
{
    for (struct device *d = devices; d; d = d->next)
        if (strcasecmp(d->id, id) == 0) return d;
    struct device *d = calloc(1, sizeof *d);
    strcpy(d->id, id);
    d->next = devices;
    devices = d;
    return d;
}

static struct handle *checked(intptr_t handle)
{
    struct handle *h = (struct handle *)handle;
    return h && h->magic == HANDLE_MAGIC ? h : NULL;
}

uint32_t Smart70_GetDeviceList(struct s70_printer_list *list)
{
    if (!list) return SM_F_INVALIDBUFFER;
    memset(list, 0, sizeof *list);
    /* Walk the spooler list and keep the S70 printers. */
    const char *env = getenv("WINSPOOL_PRINTERS");
    for (const char *p = env; p && *p && list->count < MAX_DEVICES; )
    {
        const char *end = strchr(p, ';');
        if (!end) end = p + strlen(p);
        const char *eq = memchr(p, '=', (size_t)(end - p));
        if (eq)
        {
            struct spooler_printer pr;
            char name[SPOOLER_NAME_MAX];
            spooler_copy_trimmed(name, p, eq);
            if (find_printer(name, &pr))
                to_utf16(pr.name, list->items[list->count++].id, ID_CHARS);
        }
        p = *end ? end + 1 : end;
    }
    return list->count ? SM_SUCCESS : SM_F_NODEVICE;
}

uint32_t Smart70_OpenDevice(intptr_t *handle, const wchar16 *device, int32_t type)
{
    (void)type;
    if (!handle) return SM_F_INVALIDBUFFER;
    *handle = 0;
    char id[SPOOLER_NAME_MAX];
    to_utf8(device, id, sizeof id);
    struct spooler_printer pr;
    if (!find_printer(id, &pr)) return SM_F_NOTEXISTDEVICE;
    if (spooler_state(pr.status) == SPOOLER_OFFLINE) return SM_F_OPENFAILED;
    pthread_mutex_lock(&lock);
    struct handle *h = calloc(1, sizeof *h);
    h->magic = HANDLE_MAGIC;
    h->device = device_for(pr.name);
    pthread_mutex_unlock(&lock);
    *handle = (intptr_t)h;
    return SM_SUCCESS;
}

uint32_t Smart70_CloseDevice(intptr_t handle)
{
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    pthread_mutex_lock(&lock);
    /* Closing a handle gives up the preemption it holds. */
    if (h->device->holder == h) h->device->preemption = 0, h->device->holder = NULL;
    pthread_mutex_unlock(&lock);
    h->magic = 0;
    free(h);
    return SM_SUCCESS;
}

uint32_t Smart70_GetConnectedModules(intptr_t handle, struct s70_dev_conn_list *list)
{
    if (!list) return SM_F_INVALIDBUFFER;
    memset(list, 0, sizeof *list);
    if (!checked(handle)) return SM_F_INVALIDHANDLE;
    list->count = 2;
    list->devices[0] = MODULE_HOPPER;
    list->devices[1] = MODULE_PRINTER;
    return SM_SUCCESS;
}

uint32_t Smart70_GetStatus(intptr_t handle, uint8_t module, int64_t *status)
{
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    if (!status) return SM_F_INVALIDBUFFER;
    struct spooler_printer pr;
    if (!find_printer(h->device->id, &pr)) return SM_F_NOTEXISTDEVICE;
    enum spooler_state state = spooler_state(pr.status);
    if ((module & 0xf0) == MODULE_HOPPER)
        *status = state == SPOOLER_READY ? S7IS_S_READY : state == SPOOLER_BUSY ? S7IS_M_PROCESSING : S7IS_E_CARDOUT;
    else if ((module & 0xf0) == MODULE_PRINTER)
        *status = (state == SPOOLER_READY ? S7PS_S_READY : state == SPOOLER_BUSY ? S7PS_M_CARDMOVE : S7PS_E_CARDMOVE)
                  | (h->device->card_module ? S7PS_S_DETECTCARD : 0);
    else
        return SM_F_INVALIDPARAM;
    return SM_SUCCESS;
}

uint32_t Smart70_IsModuleReady(intptr_t handle, uint8_t module, int32_t *ready)
{
    int64_t status;
    uint32_t rc = Smart70_GetStatus(handle, module, &status);
    if (rc != SM_SUCCESS) return rc;
    if (!ready) return SM_F_INVALIDBUFFER;
    /* 0 means ready. */
    *ready = (status & (S7IS_S_READY | S7PS_S_READY)) ? 0 : 1;
    return SM_SUCCESS;
}

uint32_t Smart70_RequestPreemption(intptr_t handle, intptr_t *preemption)
{
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    if (!preemption) return SM_F_INVALIDBUFFER;
    pthread_mutex_lock(&lock);
    uint32_t rc = SM_SUCCESS;
    if (h->device->preemption)
        rc = SM_F_PREEMPTION;
    else
    {
        if (++next_preemption == 0xffff) ++next_preemption;
        h->device->preemption = *preemption = next_preemption;
        h->device->holder = h;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

uint32_t Smart70_ReleasePreemption(intptr_t handle, intptr_t preemption)
{
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    pthread_mutex_lock(&lock);
    uint32_t rc = preemption && h->device->preemption == preemption ? SM_SUCCESS : SM_F_INVALIDPARAM;
    if (rc == SM_SUCCESS) h->device->preemption = 0, h->device->holder = NULL;
    pthread_mutex_unlock(&lock);
    return rc;
}

/* Card commands need the device's preemption and a device that is not offline. */
static uint32_t card_command(struct handle *h)
{
    struct spooler_printer pr;
    if (!find_printer(h->device->id, &pr)) return SM_F_NOTEXISTDEVICE;
    if (spooler_state(pr.status) == SPOOLER_OFFLINE) return SM_F_OPENFAILED;
    if (h->device->holder != h) return SM_F_PREEMPTION;
    return SM_SUCCESS;
}

uint32_t Smart70_CardMove2(intptr_t handle, uint8_t fromModule, uint8_t fromOptions, uint8_t toModule,
                           uint8_t toOptions, int32_t options)
{
    (void)fromModule; (void)fromOptions; (void)toOptions; (void)options;
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    uint32_t rc = card_command(h);
    if (rc != SM_SUCCESS) return rc;
    pthread_mutex_lock(&lock);
    h->device->card_module = toModule;
    h->device->card_position = 0;
    pthread_mutex_unlock(&lock);
    return SM_SUCCESS;
}

uint32_t Smart70_CardMovePosition(intptr_t handle, uint8_t module, int32_t position)
{
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    uint32_t rc = card_command(h);
    if (rc != SM_SUCCESS) return rc;
    pthread_mutex_lock(&lock);
    /* With no module given, the card (fed from the hopper when none is inside) moves in the printer. */
    h->device->card_module = module ? module : MODULE_PRINTER;
    h->device->card_position = position;
    pthread_mutex_unlock(&lock);
    return SM_SUCCESS;
}

uint32_t Smart70_CardEject(intptr_t handle, uint8_t module)
{
    (void)module;
    struct handle *h = checked(handle);
    if (!h) return SM_F_INVALIDHANDLE;
    uint32_t rc = card_command(h);
    if (rc != SM_SUCCESS) return rc;
    pthread_mutex_lock(&lock);
    h->device->card_module = 0;
    h->device->card_position = 0;
    pthread_mutex_unlock(&lock);
    return SM_SUCCESS;
}
