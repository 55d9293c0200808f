/*
 * Stand-in (plain) for FormatMessage, LoadLibraryEx, GetProcAddress, FreeLibrary and
 * GetModuleFileNameW of kernel32.dll (Mono loads libkernel32.dll.so; the .dll.config files of
 * Quanedex.UniC10.Direct and Quanedex.PrinterSdk map kernel32.dll here, since Mono's own config
 * sends kernel32.dll to its runtime, which has none of these). FormatMessage knows the system
 * messages of the codes the PC/SC stand-in (winscard.c) returns, in the wording Windows uses, and
 * writes them as UTF-16 (CharSet.Unicode) into the caller's buffer; unknown codes give 0
 * characters and ERROR_MR_MID_NOT_FOUND. LoadLibraryEx takes the base name of the Windows path
 * (C:\...\SeaorySDK.dll -> SeaorySDK) and opens the stand-in lib<name>.so beside this library,
 * kept loaded (RTLD_NODELETE) so a device's state outlives FreeLibrary; GetModuleFileNameW names
 * the file <name>.dll beside it, which carries the Windows version resource (version.cs).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <link.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define FORMAT_MESSAGE_FROM_SYSTEM 0x00001000
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_MR_MID_NOT_FOUND 317

static const struct { uint32_t code; const char *text; } messages[] = {
    { 0x00000000, "The operation completed successfully.\r\n" },
    { 0x80100003, "The supplied handle was invalid.\r\n" },
    { 0x80100004, "One or more of the supplied parameters could not be properly interpreted.\r\n" },
    { 0x80100008, "The data buffer to receive returned data is too small for the returned data.\r\n" },
    { 0x8010002E, "Cannot find a smart card reader.\r\n" },
};

uint32_t FormatMessage(uint32_t flags, const void *source, uint32_t messageId, uint32_t languageId,
                       uint16_t *buffer, int32_t size, const void *arguments)
{
    (void)source; (void)languageId; (void)arguments;
    if (!(flags & FORMAT_MESSAGE_FROM_SYSTEM)) { errno = ERROR_MR_MID_NOT_FOUND; return 0; }
    for (unsigned i = 0; i < sizeof messages / sizeof messages[0]; i++)
    {
        if (messages[i].code != messageId) continue;
        const char *t = messages[i].text;
        int32_t n = 0;
        while (t[n]) n++;
        if (!buffer || size <= n) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
        for (int32_t k = 0; k < n; k++) buffer[k] = (unsigned char)t[k];
        buffer[n] = 0;
        return (uint32_t)n;
    }
    errno = ERROR_MR_MID_NOT_FOUND;
    return 0;
}

void *LoadLibraryEx(const char *fileName, void *file, uint32_t flags)
{
    (void)file; (void)flags;
    Dl_info self;
    if (!fileName || !dladdr((void *)LoadLibraryEx, &self)) return NULL;
    const char *base = fileName;
    for (const char *c = fileName; *c; c++)
        if (*c == '\\' || *c == '/') base = c + 1;
    const char *dir = strrchr(self.dli_fname, '/');
    int dirLen = dir ? (int)(dir - self.dli_fname) + 1 : 0, baseLen = (int)strlen(base);
    if (baseLen > 4 && strcasecmp(base + baseLen - 4, ".dll") == 0) baseLen -= 4;
    char path[4096];
    snprintf(path, sizeof path, "%.*slib%.*s.so", dirLen, self.dli_fname, baseLen, base);
    return dlopen(path, RTLD_NOW | RTLD_NODELETE);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}

int32_t FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}

uint32_t GetModuleFileNameW(void *module, uint16_t *buffer, uint32_t size)
{
    struct link_map *map;
    if (!module || dlinfo(module, RTLD_DI_LINKMAP, &map) != 0 || !buffer || !size) return 0;
    /* .../lib<name>.so -> .../<name>.dll */
    const char *path = map->l_name, *base = strrchr(path, '/');
    base = base ? base + 1 : path;
    char name[4096];
    snprintf(name, sizeof name, "%.*s%.*s.dll", (int)(base - path), path, (int)strlen(base) - 6, base + 3);
    uint32_t n = 0;
    for (; name[n] && n < size - 1; n++) buffer[n] = (unsigned char)name[n];
    buffer[n] = 0;
    return n;
}
