/*
 * Stand-in (plain) for FormatMessage of kernel32.dll (Mono loads libkernel32.dll.so;
 * Quanedex.UniC10.Direct.dll.config maps kernel32.dll here, since Mono's own config sends
 * kernel32.dll to its runtime, which has no FormatMessage). It knows the system messages of the
 * codes the PC/SC stand-in (winscard.c) returns, in the wording Windows uses, and writes them as
 * UTF-16 (CharSet.Unicode) into the caller's buffer; unknown codes give 0 characters and
 * ERROR_MR_MID_NOT_FOUND.
 */
#include <errno.h>
#include <stdint.h>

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
