/*
 * Stand-in for the FTDI D2XX library ("ftd2xx.dll"), which these machines lack: only the FT_*
 * functions that wDeviceWin's USB_FTDI imports. The adapters it lists come from the file
 * ftd2xx.conf next to this library, one per line: serial;description;location id;port. An opened
 * adapter carries its bytes to 127.0.0.1:port, where the device stand-in's RTU listener answers.
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <dlfcn.h>
#include <errno.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

enum { FT_OK = 0, FT_INVALID_HANDLE = 1, FT_DEVICE_NOT_FOUND = 2, FT_IO_ERROR = 4 };
enum { OPEN_BY_SERIAL = 1, OPEN_BY_DESCRIPTION = 2, OPEN_BY_LOCATION = 4 };
enum { PURGE_RX = 1 };
#define MAX_ADAPTERS 8

struct adapter {
    char serial[16];
    char description[64];
    unsigned location;
    int port;
    int socket;                 /* -1 while closed */
    unsigned read_timeout;      /* ms */
};

static struct adapter adapters[MAX_ADAPTERS];
static int adapter_count;

/* Reads ftd2xx.conf from the folder this library was loaded from. */
static void load_adapters(void)
{
    Dl_info info;
    char path[4096];
    if (!dladdr((void *)load_adapters, &info) || strlen(info.dli_fname) > sizeof(path) - 16) return;
    strcpy(path, info.dli_fname);
    char *slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, "ftd2xx.conf");
    FILE *f = fopen(path, "r");
    if (!f) { adapter_count = 0; return; }
    char line[256];
    int n = 0;
    while (n < MAX_ADAPTERS && fgets(line, sizeof(line), f)) {
        struct adapter a = { .socket = -1, .read_timeout = 1000 };
        char *serial = strtok(line, ";"), *description = strtok(NULL, ";"), *location = strtok(NULL, ";"), *port = strtok(NULL, ";\r\n");
        if (!port) continue;
        snprintf(a.serial, sizeof(a.serial), "%s", serial);
        snprintf(a.description, sizeof(a.description), "%s", description);
        a.location = (unsigned)strtoul(location, NULL, 10);
        a.port = atoi(port);
        /* an adapter that stays in the file keeps its open connection */
        for (int i = 0; i < adapter_count; i++)
            if (adapters[i].socket >= 0 && strcmp(adapters[i].serial, a.serial) == 0) { a.socket = adapters[i].socket; a.read_timeout = adapters[i].read_timeout; }
        adapters[n++] = a;
    }
    fclose(f);
    adapter_count = n;
}

static struct adapter *by_handle(unsigned handle)
{
    if (handle < 1 || handle > (unsigned)adapter_count || adapters[handle - 1].socket < 0) return NULL;
    return &adapters[handle - 1];
}

int FT_CreateDeviceInfoList(int *count)
{
    load_adapters();
    *count = adapter_count;
    return FT_OK;
}

int FT_GetDeviceInfoDetail(int index, unsigned *flags, unsigned *type, unsigned *id, unsigned *location,
                           char *serial, char *description, unsigned *handle)
{
    if (index < 0 || index >= adapter_count) return FT_DEVICE_NOT_FOUND;
    struct adapter *a = &adapters[index];
    *flags = a->socket >= 0 ? 1 : 0;   /* bit 0: opened */
    *type = 5;                          /* FT_DEVICE_232R */
    *id = 0x04036001;                   /* vendor and product id */
    *location = a->location;
    strncpy(serial, a->serial, 16);
    strncpy(description, a->description, 64);
    *handle = a->socket >= 0 ? (unsigned)index + 1 : 0;
    return FT_OK;
}

int FT_OpenEx(void *arg, unsigned mode, unsigned *handle)
{
    load_adapters();
    for (int i = 0; i < adapter_count; i++) {
        struct adapter *a = &adapters[i];
        int match = (mode == OPEN_BY_LOCATION && a->location == (unsigned)(unsigned long)arg)
                 || (mode == OPEN_BY_SERIAL && strcmp(a->serial, (const char *)arg) == 0)
                 || (mode == OPEN_BY_DESCRIPTION && strcmp(a->description, (const char *)arg) == 0);
        if (!match) continue;
        if (a->socket >= 0) return FT_DEVICE_NOT_FOUND;   /* already open */
        int s = socket(AF_INET, SOCK_STREAM, 0);
        struct sockaddr_in to = { .sin_family = AF_INET, .sin_port = htons(a->port) };
        to.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
        if (connect(s, (struct sockaddr *)&to, sizeof(to)) != 0) { close(s); return FT_DEVICE_NOT_FOUND; }
        a->socket = s;
        *handle = (unsigned)i + 1;
        return FT_OK;
    }
    return FT_DEVICE_NOT_FOUND;
}

int FT_Close(unsigned handle)
{
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    close(a->socket);
    a->socket = -1;
    return FT_OK;
}

int FT_SetBaudRate(unsigned handle, int baudrate) { (void)baudrate; return by_handle(handle) ? FT_OK : FT_INVALID_HANDLE; }

int FT_SetDataCharacteristics(unsigned handle, unsigned char length, unsigned char stop, unsigned char parity)
{
    (void)length; (void)stop; (void)parity;
    return by_handle(handle) ? FT_OK : FT_INVALID_HANDLE;
}

int FT_SetFlowControl(unsigned handle, unsigned mode, unsigned char xon, unsigned char xoff)
{
    (void)mode; (void)xon; (void)xoff;
    return by_handle(handle) ? FT_OK : FT_INVALID_HANDLE;
}

int FT_SetTimeouts(unsigned handle, unsigned read_timeout, unsigned write_timeout)
{
    (void)write_timeout;
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    a->read_timeout = read_timeout;
    return FT_OK;
}

int FT_GetQueueStatus(unsigned handle, int *available)
{
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    *available = 0;
    return ioctl(a->socket, FIONREAD, available) == 0 ? FT_OK : FT_IO_ERROR;
}

int FT_Purge(unsigned handle, unsigned mask)
{
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    char trash[256];
    if (mask & PURGE_RX)
        while (recv(a->socket, trash, sizeof(trash), MSG_DONTWAIT) > 0) {}
    return FT_OK;
}

int FT_Write(unsigned handle, const unsigned char *data, int length, int *written)
{
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    *written = 0;
    while (*written < length) {
        ssize_t n = send(a->socket, data + *written, length - *written, MSG_NOSIGNAL);
        if (n <= 0) return FT_IO_ERROR;
        *written += (int)n;
    }
    return FT_OK;
}

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000L;
}

/* Reads until length bytes arrived or the read timeout passed, as D2XX does. */
int FT_Read(unsigned handle, unsigned char *data, int length, int *read_count)
{
    struct adapter *a = by_handle(handle);
    if (!a) return FT_INVALID_HANDLE;
    *read_count = 0;
    long end = now_ms() + a->read_timeout;
    while (*read_count < length) {
        long left = end - now_ms();
        struct pollfd p = { .fd = a->socket, .events = POLLIN };
        if (left <= 0 || poll(&p, 1, (int)left) <= 0) break;
        ssize_t n = recv(a->socket, data + *read_count, length - *read_count, 0);
        if (n <= 0) return n == 0 ? FT_OK : FT_IO_ERROR;
        *read_count += (int)n;
    }
    return FT_OK;
}
