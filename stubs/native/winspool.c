/*
 * Stand-in (plain) for the Windows print spooler, winspool.drv (Mono loads libwinspool.drv.so):
 * OpenPrinter, GetPrinter (levels 2 and 6), EnumJobs and ClosePrinter as Quanedex.PrinterSdk's
 * Win32Printer calls them. The installed printers, their drivers and their status come from the
 * environment variable WINSPOOL_PRINTERS (see spooler.h). No job is ever submitted through this
 * spooler, so every queue is empty. Strings are UTF-8: the imports use CharSet.Auto, which Mono
 * marshals as UTF-8, also for the LPTStr fields of PRINTER_INFO_2. Errors set errno, which Mono
 * hands to Marshal.GetLastWin32Error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "spooler.h"

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_LEVEL 124
#define ERROR_INVALID_PRINTER_NAME 1801

typedef int BOOL;
typedef uint32_t DWORD;

struct printer_handle
{
    uint32_t magic;
    char name[SPOOLER_NAME_MAX];
};

#define HANDLE_MAGIC 0x50524e54u /* "PRNT" */

/* PRINTER_INFO_2 (64-bit layout: 13 pointers, then 8 DWORDs). */
struct printer_info_2
{
    char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
    void *pDevMode;
    char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    DWORD Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
};

static int lookup(void *handle, struct spooler_printer *pr)
{
    struct printer_handle *h = handle;
    if (!h || h->magic != HANDLE_MAGIC)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    /* A printer removed from the list since it was opened no longer answers. */
    if (!spooler_find(h->name, pr))
    {
        errno = ERROR_INVALID_PRINTER_NAME;
        return 0;
    }
    return 1;
}

BOOL OpenPrinter(const char *name, void **handle, void *defaults)
{
    (void)defaults;
    if (!handle)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    *handle = NULL;
    struct spooler_printer pr;
    if (!spooler_find(name, &pr))
    {
        errno = ERROR_INVALID_PRINTER_NAME;
        return 0;
    }
    struct printer_handle *h = calloc(1, sizeof *h);
    h->magic = HANDLE_MAGIC;
    strcpy(h->name, pr.name);
    *handle = h;
    return 1;
}

BOOL ClosePrinter(void *handle)
{
    struct printer_handle *h = handle;
    if (!h || h->magic != HANDLE_MAGIC)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    h->magic = 0;
    free(h);
    return 1;
}

BOOL GetPrinter(void *handle, DWORD level, uint8_t *buffer, DWORD size, DWORD *needed)
{
    struct spooler_printer pr;
    if (!lookup(handle, &pr)) return 0;

    DWORD need;
    if (level == 2)
        need = (DWORD)(sizeof(struct printer_info_2) + strlen(pr.name) + 1 + strlen(pr.driver) + 1 + 4);
    else if (level == 6)
        need = sizeof(DWORD);
    else
    {
        errno = ERROR_INVALID_LEVEL;
        return 0;
    }
    if (needed) *needed = need;
    if (!buffer || size < need)
    {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }

    if (level == 6)
    {
        memcpy(buffer, &pr.status, sizeof(DWORD));
        return 1;
    }

    /* The strings follow the structure in the caller's buffer, as the spooler lays them out. */
    struct printer_info_2 *info = (struct printer_info_2 *)buffer;
    memset(info, 0, sizeof *info);
    char *strings = (char *)(info + 1);
    info->pPrinterName = strcpy(strings, pr.name);
    strings += strlen(pr.name) + 1;
    info->pDriverName = strcpy(strings, pr.driver);
    strings += strlen(pr.driver) + 1;
    info->pDatatype = strcpy(strings, "RAW");
    info->Status = pr.status;
    info->cJobs = 0;
    return 1;
}

BOOL EnumJobs(void *handle, DWORD firstJob, DWORD noJobs, DWORD level, uint8_t *buffer, DWORD size,
              DWORD *needed, DWORD *returned)
{
    (void)firstJob; (void)noJobs; (void)buffer; (void)size;
    struct spooler_printer pr;
    if (!lookup(handle, &pr)) return 0;
    if (level < 1 || level > 3)
    {
        errno = ERROR_INVALID_LEVEL;
        return 0;
    }
    if (needed) *needed = 0;
    if (returned) *returned = 0;
    return 1;
}
