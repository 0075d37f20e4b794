/*
 * Замена драйвера датчиков RF60x.dll (и трёх вызовов kernel32.dll: SetupComm, GetCommTimeouts,
 * SetCommTimeouts) для Linux/Mono. Собирается в libRF60x.so; только функции, которые
 * вызывают Sensor.cs и SensorCollection.cs.
 *
 * Последовательная линия (свой простой формат, его понимает stubs/rf60x_standin.py):
 *   запрос  A5 addr cmd len data[len]
 *   ответ   5A cmd len data[len]
 *   поток   после START датчик шлёт записи по 3 байта: отсчёт (LE, 16 бит) и статус.
 * Ethernet: датчик шлёт UDP-пакеты на порт из переменной окружения RF60X_UDP_PORT (6000):
 *   504 байта (168 записей по 3 байта), serial, base, range (LE, 16 бит), count.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <netinet/in.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>
#include <asm/termbits.h>

enum { CMD_HELLO = 1, CMD_READ, CMD_WRITE, CMD_FLUSH, CMD_RESTORE, CMD_MEASURE, CMD_START, CMD_STOP };

/* COMMTIMEOUTS в том виде, в каком его передаёт Sensor.CommTimeOuts (пять long). */
typedef struct { int64_t interval, multiplier, constant, wmultiplier, wconstant; } timeouts_t;

/* Дескриптор не освобождается: его можно закрыть дважды и из другого потока. */
typedef struct {
    int fd;
    volatile int closed;
    pthread_mutex_t lock;
    timeouts_t to;
    unsigned char pend[3];
    int npend;
} port_t;

typedef struct {
    uint8_t bDeviceType, bcDeviceModificaton;
    uint16_t wDeviceSerial, wDeviceBaseDistance, wDeviceMeasureRange;
} hello_t;

typedef struct {
    uint8_t values[504];
    uint16_t wDeviceSerial, wDeviceBaseDistance, wDeviceMeasureRange;
    uint8_t bPackCount;
    uint32_t dwReserved;
    uint8_t bPacketControlSumm;
} udp_packet_t;

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000L;
}

static port_t *new_port(int fd)
{
    port_t *p = calloc(1, sizeof(port_t));
    p->fd = fd;
    pthread_mutex_init(&p->lock, NULL);
    p->to.interval = 100;
    p->to.constant = 200;
    return p;
}

static int close_port(port_t *p)
{
    if (p == NULL) return 0;
    pthread_mutex_lock(&p->lock);
    if (!p->closed) {
        p->closed = 1;
        shutdown(p->fd, SHUT_RDWR);
        close(p->fd);
    }
    pthread_mutex_unlock(&p->lock);
    return 1;
}

/* Читает n байт; ждёт не дольше total мс всего и gap мс между байтами. */
static int read_bytes(port_t *p, unsigned char *buf, int n, long total, long gap)
{
    int got = 0;
    long end = now_ms() + total;
    while (got < n && !p->closed) {
        long left = end - now_ms();
        if (got > 0 && gap < left) left = gap;
        if (left <= 0) break;
        struct pollfd pfd = { p->fd, POLLIN, 0 };
        if (poll(&pfd, 1, (int)left) <= 0) break;
        ssize_t r = read(p->fd, buf + got, n - got);
        if (r <= 0) {
            if (r < 0 && errno == EAGAIN) continue;
            break;
        }
        got += (int)r;
    }
    return got;
}

static long reply_timeout(port_t *p)
{
    long t = (long)(p->to.constant + p->to.multiplier);
    if (t < p->to.interval) t = (long)p->to.interval;
    if (t < 20) t = 20;
    return t > 2000 ? 2000 : t;
}

/* Запрос и ответ; в ответе ждём ровно want байт данных. */
static int transact(port_t *p, uint8_t addr, uint8_t cmd, const unsigned char *data, int len,
                    unsigned char *out, int want)
{
    unsigned char req[16] = { 0xA5, addr, cmd, (unsigned char)len };
    unsigned char hdr[3];
    if (p == NULL || p->closed || len > 12) return 0;
    memcpy(req + 4, data, len);
    pthread_mutex_lock(&p->lock);
    int ok = 0;
    if (!p->closed && write(p->fd, req, 4 + len) == 4 + len) {
        long total = reply_timeout(p);
        long end = now_ms() + total;
        /* пропускаем всё до начала ответа */
        while (now_ms() < end && read_bytes(p, hdr, 1, end - now_ms(), total) == 1) {
            if (hdr[0] != 0x5A) continue;
            if (read_bytes(p, hdr + 1, 2, total, p->to.interval) == 2 && hdr[1] == cmd && hdr[2] == want)
                ok = read_bytes(p, out, want, total, p->to.interval) == want;
            break;
        }
    }
    pthread_mutex_unlock(&p->lock);
    return ok;
}

int RF60x_OpenPort(const char *name, int speed, void **handle)
{
    char path[256];
    if (strncmp(name, "\\\\.\\", 4) == 0) name += 4;
    if (strchr(name, '/') == NULL) snprintf(path, sizeof path, "/dev/%s", name);
    else snprintf(path, sizeof path, "%s", name);
    int fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0) return 0;
    struct termios2 tio;
    if (ioctl(fd, TCGETS2, &tio) != 0) { close(fd); return 0; }
    tio.c_iflag = 0;
    tio.c_oflag = 0;
    tio.c_lflag = 0;
    tio.c_cflag = CS8 | CREAD | CLOCAL | BOTHER | (BOTHER << IBSHIFT);
    tio.c_ispeed = tio.c_ospeed = (speed_t)speed;
    tio.c_cc[VMIN] = 0;
    tio.c_cc[VTIME] = 0;
    if (ioctl(fd, TCSETS2, &tio) != 0) { close(fd); return 0; }
    ioctl(fd, TCFLSH, TCIOFLUSH);
    *handle = new_port(fd);
    return 1;
}

int RF60x_ClosePort(void *handle) { return close_port(handle); }

int RF60x_HelloCmd(void *handle, uint8_t addr, hello_t *ha)
{
    unsigned char b[8];
    if (!transact(handle, addr, CMD_HELLO, NULL, 0, b, 8)) return 0;
    /* ответ по местам: тип, модификация, серийный номер, базовое расстояние и диапазон */
    ha->bDeviceType = b[0];
    ha->bcDeviceModificaton = b[1];
    ha->wDeviceSerial = b[2] | b[3] << 8;
    ha->wDeviceBaseDistance = b[4] | b[5] << 8;
    ha->wDeviceMeasureRange = b[6] | b[7] << 8;
    return 1;
}

int RF60x_ReadCustomParameter(void *handle, uint8_t addr, uint8_t reg, uint8_t size, intptr_t *value)
{
    unsigned char q[2] = { reg, size }, b[4] = { 0 };
    if (size < 1 || size > 4 || !transact(handle, addr, CMD_READ, q, 2, b, size)) return 0;
    *value = (intptr_t)(b[0] | b[1] << 8 | b[2] << 16 | (uint32_t)b[3] << 24);
    return 1;
}

int RF60x_WriteCustomParameter(void *handle, uint8_t addr, uint8_t reg, uint8_t size, const unsigned char *value)
{
    unsigned char q[6] = { reg, size }, b[1];
    if (size < 1 || size > 4 || value == NULL) return 0;
    memcpy(q + 2, value, size);
    return transact(handle, addr, CMD_WRITE, q, 2 + size, b, 1) && b[0] == 1;
}

int RF60x_FlushToFlash(void *handle, uint8_t addr)
{
    unsigned char b[1];
    return transact(handle, addr, CMD_FLUSH, NULL, 0, b, 1) && b[0] == 1;
}

int RF60x_RestoreFromFlash(void *handle, uint8_t addr)
{
    unsigned char b[1];
    return transact(handle, addr, CMD_RESTORE, NULL, 0, b, 1) && b[0] == 1;
}

int RF60x_Measure(void *handle, uint8_t addr, uint16_t *value)
{
    unsigned char b[2];
    if (!transact(handle, addr, CMD_MEASURE, NULL, 0, b, 2)) return 0;
    *value = b[0] | b[1] << 8;
    return 1;
}

int RF60x_StartStream(void *handle, uint8_t addr)
{
    port_t *p = handle;
    unsigned char b[1];
    if (p == NULL) return 0;
    p->npend = 0;
    return transact(p, addr, CMD_START, NULL, 0, b, 1) && b[0] == 1;
}

/* После STOP датчик замолкает: вычитываем остаток потока, пока линия не затихнет. */
int RF60x_StopStream(void *handle, uint8_t addr)
{
    port_t *p = handle;
    unsigned char req[4] = { 0xA5, addr, CMD_STOP, 0 }, junk[512];
    if (p == NULL || p->closed) return 0;
    pthread_mutex_lock(&p->lock);
    int ok = write(p->fd, req, 4) == 4;
    long end = now_ms() + 1000;
    while (ok && read_bytes(p, junk, sizeof junk, 50, 50) > 0)
        if (now_ms() > end) ok = 0;
    p->npend = 0;
    pthread_mutex_unlock(&p->lock);
    return ok;
}

int RF60x_GetStreamMeasures(void *handle, unsigned char *values, uint16_t count, uint32_t *res, uint32_t *err)
{
    port_t *p = handle;
    *res = 0;
    *err = 0;
    if (p == NULL || p->closed) return 0;
    pthread_mutex_lock(&p->lock);
    memcpy(values, p->pend, p->npend);
    int got = p->npend + read_bytes(p, values + p->npend, count * 3 - p->npend,
                                    p->to.interval > 0 ? p->to.interval : 100, p->to.interval);
    int whole = got / 3 * 3;
    p->npend = got - whole;
    memcpy(p->pend, values + whole, p->npend);
    pthread_mutex_unlock(&p->lock);
    *res = whole / 3;
    return *res > 0;
}

static int udp_port(void)
{
    const char *s = getenv("RF60X_UDP_PORT");
    return s && atoi(s) > 0 ? atoi(s) : 6000;
}

int RF60x_Ethernet_OpenPort(void **handle)
{
    int fd = socket(AF_INET, SOCK_DGRAM, 0), one = 1;
    struct sockaddr_in a;
    if (fd < 0) return 0;
    setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    memset(&a, 0, sizeof a);
    a.sin_family = AF_INET;
    a.sin_port = htons(udp_port());
    a.sin_addr.s_addr = htonl(INADDR_ANY);
    if (bind(fd, (struct sockaddr *)&a, sizeof a) != 0) { close(fd); return 0; }
    *handle = new_port(fd);
    return 1;
}

int RF60x_Ethernet_ClosePort(void *handle) { return close_port(handle); }

/* Один пакет; ждём не дольше 500 мс, закрытие из другого потока прерывает ожидание. */
int RF603_Ethernet_GetStreamMeasure(void *handle, udp_packet_t *pkt)
{
    port_t *p = handle;
    unsigned char b[600];
    long end = now_ms() + 500;
    while (p != NULL && !p->closed && now_ms() < end) {
        struct pollfd pfd = { p->fd, POLLIN, 0 };
        if (poll(&pfd, 1, 100) <= 0) continue;
        ssize_t r = recv(p->fd, b, sizeof b, 0);
        if (r != 511) return 0;
        memcpy(pkt->values, b, 504);
        pkt->wDeviceSerial = b[504] | b[505] << 8;
        pkt->wDeviceBaseDistance = b[506] | b[507] << 8;
        pkt->wDeviceMeasureRange = b[508] | b[509] << 8;
        pkt->bPackCount = b[510];
        return 1;
    }
    return 0;
}

/* kernel32.dll */
int SetupComm(void *handle, uint32_t in, uint32_t out) { return handle != NULL; }

int GetCommTimeouts(void *handle, timeouts_t *to)
{
    port_t *p = handle;
    if (p == NULL) return 0;
    *to = p->to;
    return 1;
}

int SetCommTimeouts(void *handle, const timeouts_t *to)
{
    port_t *p = handle;
    if (p == NULL) return 0;
    p->to = *to;
    return 1;
}
