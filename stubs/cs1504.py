#!/usr/bin/env python3
"""Stand-in for the Symbol CS1504 scanner on a pseudo-terminal linked at PATH: cs1504.py PATH [BARCODE ...]"""
import datetime, os, pty, sys, termios


def crc(data):
    value = 0xFFFF
    for byte in data:
        value ^= byte
        for _ in range(8):
            value = (value >> 1) ^ 0xA001 if value & 1 else value >> 1
    return (~value & 0xFFFF).to_bytes(2, "big")


def read(count):
    data = b""
    while len(data) < count:
        data += os.read(master, count - len(data))
    return data


path, barcodes, offset = sys.argv[1], sys.argv[2:], datetime.timedelta()
master, slave = pty.openpty()  # its own end of the slave stays open while the port opens and closes
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(slave), path)
print("ready", flush=True)
while True:
    frame = read(2)
    frame += read(7 if frame[0] == 0x09 else 1)
    status, data = 0x06, b""
    if read(2) != crc(frame):
        status = 0x15
    elif frame[0] == 0x01:
        data = b"\1\0CS150401SWVER001"
    elif frame[0] == 0x02:
        barcodes.clear()
    elif frame[0] == 0x07:
        t = datetime.datetime.now() + offset
        word = t.year - 2000 | t.month << 6 | t.day << 10 | t.hour << 15 | t.minute << 20 | t.second << 26
        data = b"CS150401" + b"".join(bytes([len(code) + 5, 0x16]) + code.encode() + word.to_bytes(4, "big")
                                      for code in barcodes)
    elif frame[0] == 0x09:
        second, minute, hour, day, month, year = frame[2:8]
        clock = datetime.datetime(2000 + year, month, day, hour, minute, second)
        offset = clock - datetime.datetime.now()
        print("clock set to", clock, flush=True)
    # A pseudo-terminal leaves odd parity half set, and the C library then refuses the next open's.
    mode = termios.tcgetattr(slave)
    mode[2] &= ~(termios.PARENB | termios.PARODD)
    termios.tcsetattr(slave, termios.TCSANOW, mode)
    reply = bytes([status, 0x02]) + data + b"\0"
    os.write(master, reply + crc(reply))
