/*
 * Замена библиотеки сканеров профиля rf620LanLib.dll для Linux/Mono (librf620LanLib.so):
 * только функции, которые вызывают RF620.cs, RF620Collection.cs и UCSearchRF620.
 * Свой простой формат, его понимает stubs/rf620_standin.py:
 *   поиск   UDP на порт RF620_SEARCH_PORT (6001) каждого адреса из RF620_HOSTS ("127.0.0.1",
 *           через запятую); ответ - блок UDP_DEVINFOBLOCK_PC (284 байта)
 *   команды TCP на порт RF620_TCP_PORT (6620) адреса из блока (или RF620_HOST, если задан):
 *           'R' -> 512 байт параметров; 'W' + 512 байт -> 1; 'F' + 0/1 -> 1 (1 - по умолчанию);
 *           'A' -> угол (int16); 'P' -> профиль (4100 байт); 'I' -> картинка (640*512*2 байт)
 *   профили UDP: сканер шлёт 4100 байт на адрес и порт из своих параметров.
 */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

#define INFO_SIZE 284
#define MAX_FOUND 32

static unsigned char found[MAX_FOUND + 1][INFO_SIZE];

static int env_int(const char *name, int def)
{
    const char *s = getenv(name);
    return s && atoi(s) > 0 ? atoi(s) : def;
}

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000L;
}

/* Ищет сканеры типа type, ждёт ответов timeout мс; возвращает блоки, последний - нулевой. */
void *RF_Search(uint16_t type, uint16_t timeout)
{
    char hosts[512], *save = NULL;
    int n = 0, fd = socket(AF_INET, SOCK_DGRAM, 0);
    unsigned char q[2] = { type & 0xff, type >> 8 };
    memset(found, 0, sizeof found);
    if (fd < 0) return found;
    snprintf(hosts, sizeof hosts, "%s", getenv("RF620_HOSTS") ? getenv("RF620_HOSTS") : "127.0.0.1");
    for (char *h = strtok_r(hosts, ",", &save); h; h = strtok_r(NULL, ",", &save)) {
        struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(env_int("RF620_SEARCH_PORT", 6001)) };
        if (inet_pton(AF_INET, h, &a.sin_addr) == 1)
            sendto(fd, q, 2, 0, (struct sockaddr *)&a, sizeof a);
    }
    long end = now_ms() + timeout;
    while (n < MAX_FOUND && now_ms() < end) {
        struct pollfd p = { fd, POLLIN, 0 };
        if (poll(&p, 1, (int)(end - now_ms())) <= 0) break;
        if (recv(fd, found[n], INFO_SIZE, 0) == INFO_SIZE && (found[n][16] | found[n][17] << 8) == type) n++;
        else memset(found[n], 0, INFO_SIZE);
    }
    close(fd);
    return found;
}

static int send_all(int fd, const void *b, size_t n)
{
    return send(fd, b, n, MSG_NOSIGNAL) == (ssize_t)n;
}

static int recv_all(int fd, void *b, size_t n)
{
    size_t got = 0;
    while (got < n) {
        struct pollfd p = { fd, POLLIN, 0 };
        if (poll(&p, 1, 2000) <= 0) return 0;
        ssize_t r = recv(fd, (char *)b + got, n - got, 0);
        if (r <= 0) return 0;
        got += r;
    }
    return 1;
}

/* Команда op с данными; ответ - want байт в out. */
static int command(uint32_t sock, char op, const void *data, size_t len, void *out, size_t want)
{
    if (sock == 0 || !send_all(sock, &op, 1) || (len && !send_all(sock, data, len))) return 0;
    return recv_all(sock, out, want);
}

uint32_t RF620_Connect(const unsigned char *dib)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(env_int("RF620_TCP_PORT", 6620)) };
    int fd = socket(AF_INET, SOCK_STREAM, 0);
    if (fd <= 0) return 0;
    /* ucIP лежит после девяти полей по 2 байта */
    memcpy(&a.sin_addr, dib + 18, 4);
    if (getenv("RF620_HOST")) inet_pton(AF_INET, getenv("RF620_HOST"), &a.sin_addr);
    if (connect(fd, (struct sockaddr *)&a, sizeof a) != 0) { close(fd); return 0; }
    return (uint32_t)fd;
}

int RF620_Disconnect(uint32_t sock) { return sock != 0 && close(sock) == 0; }

int RF620_ReadParams(uint32_t sock, void *p) { return command(sock, 'R', NULL, 0, p, 512); }

int RF620_WriteParams(uint32_t sock, const void *p)
{
    unsigned char ok = 0;
    return command(sock, 'W', p, 512, &ok, 1) && ok == 1;
}

int RF620_FlushParams(uint32_t sock, int defaults)
{
    unsigned char d = defaults != 0, ok = 0;
    return command(sock, 'F', &d, 1, &ok, 1) && ok == 1;
}

int RF620_CalcAngle(uint32_t sock, int16_t *angle) { return command(sock, 'A', NULL, 0, angle, 2); }

int RF620_GetResult(uint32_t sock, void *buf) { return command(sock, 'P', NULL, 0, buf, 4100); }

int RF620_GetImage(uint32_t sock, void *buf) { return command(sock, 'I', NULL, 0, buf, 640 * 512 * 2); }

uint32_t RF620_UDP_Connect(uint16_t port)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(port), .sin_addr.s_addr = htonl(INADDR_ANY) };
    int fd = socket(AF_INET, SOCK_DGRAM, 0), one = 1;
    if (fd <= 0) return 0;
    setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    if (bind(fd, (struct sockaddr *)&a, sizeof a) != 0) { close(fd); return 0; }
    return (uint32_t)fd;
}

int RF620_UDP_Disconnect(uint32_t sock) { return sock != 0 && close(sock) == 0; }

/* Один профиль по UDP; ждём не дольше секунды. */
int RF620_UDP_GetResult(uint32_t sock, void *buf)
{
    struct pollfd p = { (int)sock, POLLIN, 0 };
    if (sock == 0 || poll(&p, 1, 1000) <= 0) return 0;
    return recv(sock, buf, 4100, 0) == 4100;
}
