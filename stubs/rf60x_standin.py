#!/usr/bin/env python3
"""Заглушка датчика: один лазерный датчик расстояния на псевдотерминале /dev/ttyUSB<n>.

Говорит на формате stubs/RF60x.c (запрос A5 addr cmd len data, ответ 5A cmd len data),
отвечает только на своём сетевом адресе и своей скорости линии, держит регистры с копией во
флеше, считает отсчёты по движущейся цели (отсчёт = 16384 * (цель - база) / диапазон - ноль) и,
когда выход LAN включён (регистр 136) и адрес назначения (108..111) - петлевой, шлёт UDP-пакеты
на порт RF60X_UDP_PORT (6000).

    python3 stubs/rf60x_standin.py --link /dev/ttyUSB0 --address 1 --baud 9600
"""
import argparse
import fcntl
import math
import os
import select
import signal
import socket
import struct
import sys
import threading
import time
import tty

TCGETS2 = 0x802C542A
HELLO, READ, WRITE, FLUSH, RESTORE, MEASURE, START, STOP = range(1, 9)


def line_speed(fd):
    """Скорость, которую драйвер выставил на линии (struct termios2, c_ospeed)."""
    buf = fcntl.ioctl(fd, TCGETS2, bytes(44))
    return struct.unpack_from("I", buf, 40)[0]


class Sensor:
    def __init__(self, a):
        self.a = a
        r = bytearray(256)
        r[0] = 1                                  # датчик включён
        r[3] = a.address
        r[4] = 128 if a.baud == 921600 else a.baud // 2400
        r[6] = 1                                  # число усредняемых значений
        struct.pack_into("<H", r, 8, 10)          # период выборки
        struct.pack_into("<H", r, 10, 200)        # время интегрирования
        struct.pack_into("<H", r, 14, 16384)      # конец окна аналогового выхода
        r[144] = a.type
        struct.pack_into("<HHH", r, 146, a.serial, a.base, a.range)
        self.regs = r
        self.flash = bytearray(r)
        self.streaming = False
        self.lock = threading.Lock()
        self.t0 = time.time()

    def baud(self):
        """Скорость по регистру 4: кратное 2400, код 128 - 921600."""
        return 921600 if self.regs[4] == 128 else self.regs[4] * 2400

    def raw(self):
        """Отсчёт по цели, которая ходит между 20% и 80% диапазона с периодом 5 с."""
        mm = self.a.base + self.a.range * (0.5 + 0.3 * math.sin(2 * math.pi * (time.time() - self.t0) / 5))
        zero = struct.unpack_from("<h", self.regs, 23)[0]
        return (int(16384 * (mm - self.a.base) / self.a.range) - zero) & 0xFFFF

    def answer(self, cmd, data):
        r = self.regs
        if cmd == HELLO:
            return struct.pack("<BBHHH", r[144], 0, *struct.unpack_from("<HHH", r, 146))
        if cmd == READ:
            return bytes(r[data[0]:data[0] + data[1]])
        if cmd == WRITE:
            r[data[0]:data[0] + data[1]] = data[2:2 + data[1]]
            return b"\x01"
        if cmd == FLUSH:
            self.flash[:] = r
            return b"\x01"
        if cmd == RESTORE:
            r[:] = self.flash
            return b"\x01"
        if cmd == MEASURE:
            return struct.pack("<H", self.raw())
        if cmd == START:
            self.streaming = True
            return b"\x01"
        return None

    def serial_loop(self, master, slave):
        buf = b""
        next_send = time.time()
        while True:
            ready = select.select([master], [], [], 0.01)[0]
            if ready:
                try:
                    buf += os.read(master, 1024)
                except OSError:
                    buf = b""
            # запросы
            while True:
                i = buf.find(b"\xa5")
                if i < 0:
                    buf = b""
                    break
                buf = buf[i:]
                if len(buf) < 4 or len(buf) < 4 + buf[3]:
                    break
                addr, cmd, n = buf[1], buf[2], buf[3]
                data, buf = buf[4:4 + n], buf[4 + n:]
                # чужой адрес или другая скорость линии: датчик запроса не понял
                if addr != self.regs[3] or line_speed(slave) != self.baud():
                    continue
                if cmd == STOP:
                    self.streaming = False
                    continue
                out = self.answer(cmd, data)
                if out is not None:
                    os.write(master, bytes([0x5A, cmd, len(out)]) + out)
            # поток: скорость линии / 30 значений в секунду (3 байта по 10 бит), пачкой раз в 0,1 с
            if self.streaming and time.time() >= next_send:
                count = max(1, self.baud() // 30 // 10)
                os.write(master, b"".join(struct.pack("<HB", self.raw(), 1) for _ in range(count)))
                next_send = time.time() + 0.1

    def udp_loop(self):
        s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        port = int(os.environ.get("RF60X_UDP_PORT", "6000"))
        while True:
            time.sleep(0.1)
            dest = ".".join(str(b) for b in reversed(self.regs[108:112]))
            if self.regs[136] != 1 or not dest.startswith("127."):
                continue
            values = b"".join(struct.pack("<HB", self.raw(), 1) for _ in range(168))
            s.sendto(values + self.regs[146:152] + bytes([168]), (dest, port))


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--link", default="/dev/ttyUSB0")
    p.add_argument("--address", type=int, default=1)
    p.add_argument("--baud", type=int, default=9600)
    p.add_argument("--type", type=int, default=62)
    p.add_argument("--serial", type=int, default=1234)
    p.add_argument("--base", type=int, default=30)
    p.add_argument("--range", type=int, default=50)
    a = p.parse_args()
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(a.link):
        if not os.path.islink(a.link):
            sys.exit("%s is not a symbolic link (a real device?): choose another --link" % a.link)
        os.remove(a.link)
    os.symlink(os.ttyname(slave), a.link)
    sensor = Sensor(a)
    threading.Thread(target=sensor.udp_loop, daemon=True).start()
    print("sensor on %s (%s), address %d, %d baud" % (a.link, os.ttyname(slave), a.address, a.baud), flush=True)
    try:
        sensor.serial_loop(master, slave)
    finally:
        os.remove(a.link)


if __name__ == "__main__":
    main()
