#!/usr/bin/env python3
"""Заглушка сканера профиля RF620 на петлевом адресе.

Говорит на формате stubs/rf620LanLib.c: отвечает на поиск (UDP, порт RF620_SEARCH_PORT, 6001)
блоком сведений, принимает команды по TCP (порт RF620_TCP_PORT, 6620), держит блок параметров
512 байт с копией во флеше и значениями по умолчанию, считает угол, отдаёт профиль
движущейся поверхности (4100 байт) и картинку 640x512, а когда адрес UDP в параметрах -
петлевой, шлёт туда профили с частотой из параметров.

    python3 stubs/rf620_standin.py --ip 127.0.0.1 --serial 620001
"""
import argparse
import math
import os
import signal
import socket
import socketserver
import struct
import sys
import threading
import time

DISCRETE, ERR = 16348, 32767
Z_RANGE, X_RANGE = 500, 700
TILT = 10.0  # наклон поверхности, градусы


def defaults(ip):
    p = bytearray(512)
    p[0] = 27                                  # уровень
    struct.pack_into("<H", p, 1, 127)          # время интегрирования
    p[6], p[8] = 100, 100                      # ширина и высота окна
    p[18:22] = bytes(reversed(socket.inet_aton(ip)))   # адрес интерфейса (IP0 в байте 21)
    p[22:26] = b"\x00\xff\xff\xff"             # маска 255.255.255.0 (Mask0 в байте 25)
    struct.pack_into("<H", p, 30, 6003)        # порт UDP (адрес UDP 0.0.0.0 - не слать)
    p[32] = 50                                 # частота UDP, Гц
    return p


class Scanner:
    def __init__(self, a):
        self.a = a
        self.params = defaults(a.ip)
        self.flash = bytearray(self.params)
        self.t0 = time.time()
        self.count = 0

    def info(self):
        """Блок UDP_DEVINFOBLOCK_PC: 9 слов, IP, MAC, 256 байт сведений."""
        i = bytearray(256)
        i[0] = 0x03
        i[1:4] = struct.pack("<I", self.a.serial)[:3]
        struct.pack_into("<HHHHHHI", i, 4, 50, Z_RANGE, X_RANGE, X_RANGE, DISCRETE, ERR, 105)
        head = struct.pack("<9H", 284, 1, 0, 0, 0, 0, 0, 0, 620)
        mac = bytes([0x00, 0x0A, 0x35, 0x06, 0x20, self.a.serial & 0xFF])
        return head + socket.inet_aton(self.a.ip) + mac + bytes(i)

    def surface(self, x):
        """Высота (мм) наклонной поверхности с бугром, который ходит вдоль X за 4 с."""
        bump = X_RANGE * (0.5 + 0.4 * math.sin(2 * math.pi * (time.time() - self.t0) / 4))
        return 150 + x * math.tan(math.radians(TILT)) + 60 * math.exp(-((x - bump) / 40) ** 2)

    def profile(self):
        """2 слова заголовка, затем 1024 пары (z, x) в отсчётах; z отсчитывается от zRange вниз."""
        self.count += 1
        out = [self.count & 0x7FFF, 1024]
        for k in range(1024):
            x = X_RANGE * k / 1023
            out += [int(DISCRETE * (Z_RANGE - self.surface(x)) / Z_RANGE), int(DISCRETE * x / X_RANGE)]
        return struct.pack("<2050h", *out)

    def image(self):
        """Линия лазера: в каждом столбце яркая точка на строке высоты профиля."""
        img = bytearray(640 * 512 * 2)
        for col in range(640):
            row = 511 - int(511 * self.surface(X_RANGE * col / 639) / Z_RANGE)
            for r in range(max(0, row - 1), min(512, row + 2)):
                img[r * 640 + col] = 255
        return bytes(img)

    def angle(self):
        """Наклон поверхности по методу наименьших квадратов, 32767 = 60 градусов."""
        xs = [X_RANGE * k / 99 for k in range(100)]
        zs = [self.surface(x) for x in xs]
        mx, mz = sum(xs) / 100, sum(zs) / 100
        k = sum((x - mx) * (z - mz) for x, z in zip(xs, zs)) / sum((x - mx) ** 2 for x in xs)
        return struct.pack("<h", int(math.degrees(math.atan(k)) * 32767 / 60))

    def udp_loop(self):
        s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        while True:
            p = self.params
            time.sleep(1.0 / max(1, p[32]))
            dest = "%d.%d.%d.%d" % (p[29], p[28], p[27], p[26])
            if dest.startswith("127."):
                s.sendto(self.profile(), (dest, struct.unpack_from("<H", p, 30)[0]))

    def search_loop(self):
        s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        s.bind((self.a.ip, int(os.environ.get("RF620_SEARCH_PORT", "6001"))))
        while True:
            q, peer = s.recvfrom(16)
            if len(q) == 2 and struct.unpack("<H", q)[0] == 620:
                s.sendto(self.info(), peer)


def handler(scanner):
    class Handler(socketserver.BaseRequestHandler):
        def read(self, n):
            b = b""
            while len(b) < n:
                part = self.request.recv(n - len(b))
                if not part:
                    raise EOFError
                b += part
            return b

        def handle(self):
            sc = scanner
            try:
                while True:
                    op = self.read(1)
                    if op == b"R":
                        out = bytes(sc.params)
                    elif op == b"W":
                        sc.params[:] = self.read(512)
                        out = b"\x01"
                    elif op == b"F":
                        if self.read(1) == b"\x01":
                            sc.params[:] = defaults(sc.a.ip)
                        sc.flash[:] = sc.params
                        out = b"\x01"
                    elif op == b"A":
                        out = sc.angle()
                    elif op == b"P":
                        out = sc.profile()
                    elif op == b"I":
                        out = sc.image()
                    else:
                        return
                    self.request.sendall(out)
            except (EOFError, OSError):
                pass
    return Handler


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--ip", default="127.0.0.1")
    p.add_argument("--serial", type=int, default=620001)
    a = p.parse_args()
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    sc = Scanner(a)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer((a.ip, int(os.environ.get("RF620_TCP_PORT", "6620"))), handler(sc))
    server.daemon_threads = True
    threading.Thread(target=sc.udp_loop, daemon=True).start()
    threading.Thread(target=sc.search_loop, daemon=True).start()
    print("scanner %d on %s" % (a.serial, a.ip), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
