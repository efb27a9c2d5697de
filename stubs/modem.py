#!/usr/bin/env python3
"""Stand-in for the mobile-broadband modem (a device, which is not rebuilt here).

Makes two pseudo-terminals and links them as the management port and the GPS port
(default /dev/ttyACM0 and /dev/ttyACM1, other names by argument; linking in /dev needs root).
On the management port each CR-ended command line is answered with its echo and OK,
or ERROR for a command this stand-in does not know; AT*E2GPSCTL=1,... switches its GPS on
and AT*E2GPSCTL=0 off. While on, one NMEA GGA sentence from the current UTC time goes to
the GPS port about each second. Each command received is printed, one a line.
The links are removed when it ends. Mono needs stubs/ptyshim.so to open these ports.

Usage: python3 stubs/modem.py [MANAGEMENT_LINK GPS_LINK]
"""
import datetime
import errno
import os
import pty
import select
import signal
import sys
import time
import tty

KNOWN = ("AT+CFUN=", "AT*E2GPSCTL=")


def open_port(link):
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    os.close(slave)
    return master


def gga_sentence(now):
    body = "GPGGA,%s.00,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,," % now.strftime("%H%M%S")
    checksum = 0
    for character in body.encode("ascii"):
        checksum ^= character
    return "$%s*%02X\r\n" % (body, checksum)


def answer(command):
    known = command == "AT" or command.startswith(KNOWN)
    return command + ("\r\r\nOK\r\n" if known else "\r\r\nERROR\r\n")


def connected(master):
    # A pty master reports a hang-up while no program holds the port open.
    poller = select.poll()
    poller.register(master, select.POLLOUT)
    return not any(events & select.POLLHUP for _, events in poller.poll(0))


def main():
    links = sys.argv[1:3] if len(sys.argv) >= 3 else ["/dev/ttyACM0", "/dev/ttyACM1"]
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    management, gps = open_port(links[0]), open_port(links[1])
    pending = b""
    gps_on = False
    next_fix = time.monotonic()
    try:
        while True:
            try:
                if select.select([management], [], [], 0.05)[0]:
                    pending += os.read(management, 1024)
            except OSError as error:
                if error.errno != errno.EIO:
                    raise
                time.sleep(0.05)  # no program holds the management port open
            while b"\r" in pending:
                line, pending = pending.split(b"\r", 1)
                command = line.decode("ascii", "replace").strip()
                if not command:
                    continue
                print(command, flush=True)
                if command.startswith("AT*E2GPSCTL=1,"):
                    gps_on = True
                elif command == "AT*E2GPSCTL=0":
                    gps_on = False
                os.write(management, answer(command).encode("ascii"))
            if gps_on and time.monotonic() >= next_fix:
                next_fix = time.monotonic() + 1
                if connected(gps):
                    os.write(gps, gga_sentence(datetime.datetime.utcnow()).encode("ascii"))
    except KeyboardInterrupt:
        pass
    finally:
        for link in links:
            if os.path.islink(link):
                os.remove(link)


if __name__ == "__main__":
    main()
