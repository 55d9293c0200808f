/*
 * Stand-in (plain) for CreateDC and DeleteDC of gdi32.dll (Mono loads libgdi32.dll.so;
 * Quanedex.PrinterSdk.dll.config maps gdi32.dll here, since Mono's own config sends gdi32.dll to
 * libgdiplus, which has no CreateDC).
 * Only printer device contexts through the "WINSPOOL" driver exist: the device must be one of the
 * spooler's printers (WINSPOOL_PRINTERS, see spooler.h). The context records the printer, which is
 * what the Magicard stand-in (magapi.c) opens its session on. Strings are UTF-8 (CharSet.Ansi).
 */
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "spooler.h"

void *CreateDC(const char *driver, const char *device, const char *output, const void *initData)
{
    (void)output; (void)initData;
    struct spooler_printer pr;
    if (!driver || strcasecmp(driver, "WINSPOOL") != 0 || !spooler_find(device, &pr)) return NULL;
    struct spooler_dc *dc = calloc(1, sizeof *dc);
    dc->magic = SPOOLER_DC_MAGIC;
    strcpy(dc->device, pr.name);
    return dc;
}

int DeleteDC(void *hdc)
{
    struct spooler_dc *dc = hdc;
    if (!dc || dc->magic != SPOOLER_DC_MAGIC) return 0;
    dc->magic = 0;
    free(dc);
    return 1;
}
