/*
 * Stand-in (plain) for the PC/SC smart-card service, winscard.dll (Mono loads libwinscard.dll.so):
 * SCardEstablishContext, SCardListReaders and SCardReleaseContext as Quanedex.UniC10.Direct's Pcsc
 * helper calls them (CharSet.Unicode: the reader list is UTF-16, a multi-string ending in two
 * NULs). The attached readers come from the environment variable PCSC_READERS, names separated
 * by ';'; with none, SCardListReaders answers SCARD_E_NO_READERS_AVAILABLE as Windows does.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SCARD_S_SUCCESS 0
#define SCARD_E_INVALID_HANDLE 0x80100003
#define SCARD_E_INVALID_PARAMETER 0x80100004
#define SCARD_E_INSUFFICIENT_BUFFER 0x80100008
#define SCARD_E_NO_READERS_AVAILABLE 0x8010002E

#define MAX_CONTEXTS 64

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static intptr_t contexts[MAX_CONTEXTS];
static intptr_t last_context = 0x5C00;

static int context_index(intptr_t context)
{
    for (int i = 0; i < MAX_CONTEXTS; i++)
        if (context && contexts[i] == context) return i;
    return -1;
}

int32_t SCardEstablishContext(uint32_t scope, const void *reserved1, const void *reserved2, intptr_t *context)
{
    (void)reserved1; (void)reserved2;
    if (!context || scope > 2) return (int32_t)SCARD_E_INVALID_PARAMETER;
    pthread_mutex_lock(&lock);
    int i;
    for (i = 0; i < MAX_CONTEXTS && contexts[i]; i++) ;
    int32_t rc = SCARD_S_SUCCESS;
    if (i == MAX_CONTEXTS) rc = (int32_t)SCARD_E_INVALID_PARAMETER;
    else *context = contexts[i] = ++last_context;
    pthread_mutex_unlock(&lock);
    return rc;
}

int32_t SCardReleaseContext(intptr_t context)
{
    pthread_mutex_lock(&lock);
    int i = context_index(context);
    if (i >= 0) contexts[i] = 0;
    pthread_mutex_unlock(&lock);
    return i >= 0 ? SCARD_S_SUCCESS : (int32_t)SCARD_E_INVALID_HANDLE;
}

int32_t SCardListReaders(intptr_t context, const uint16_t *groups, uint16_t *readers, uint32_t *length)
{
    (void)groups;
    pthread_mutex_lock(&lock);
    int known = context_index(context) >= 0;
    pthread_mutex_unlock(&lock);
    if (!known) return (int32_t)SCARD_E_INVALID_HANDLE;
    if (!length) return (int32_t)SCARD_E_INVALID_PARAMETER;

    /* Build the multi-string: each name, its NUL, and a final NUL. Names are taken as ASCII/Latin-1. */
    const char *env = getenv("PCSC_READERS");
    uint32_t need = 0;
    uint16_t list[4096];
    for (const char *p = env; p && *p; )
    {
        const char *end = strchr(p, ';');
        if (!end) end = p + strlen(p);
        while (p < end && *p == ' ') p++;
        const char *last = end;
        while (last > p && last[-1] == ' ') last--;
        if (last > p && need + (uint32_t)(last - p) + 2 < sizeof list / sizeof list[0])
        {
            while (p < last) list[need++] = (unsigned char)*p++;
            list[need++] = 0;
        }
        p = *end ? end + 1 : end;
    }
    if (need == 0) return (int32_t)SCARD_E_NO_READERS_AVAILABLE;
    list[need++] = 0;

    if (!readers)
    {
        *length = need;
        return SCARD_S_SUCCESS;
    }
    if (*length < need)
    {
        *length = need;
        return (int32_t)SCARD_E_INSUFFICIENT_BUFFER;
    }
    memcpy(readers, list, need * sizeof(uint16_t));
    *length = need;
    return SCARD_S_SUCCESS;
}
