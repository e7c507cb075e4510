#!/usr/bin/env python3
"""Stand-in for the dB24 USB sound level meter (a device these machines don't have).

It makes a pseudo-terminal in raw mode, links its slave at PATH and answers each 65-byte
output report (report id 0, then the command zero-padded) with a 64-byte input report
<CMD(value)HH>, zero-padded, where HH is the low byte of the sum of all characters up to
and including ")" in hex.

usage: python3 stubs/meter.py PATH [LEVELS] [--time F|S|I] [--weight A|C] [--range 30|60]

LEVELS is a file of SPL lines "A,C,O|N,U|N" (e.g. 45.2,47.1,N,N), sent in turn and cycling.
Without it the level drifts slowly. MAX answers the highest A and C levels sent so far, with
the flags of the last SPL. The link is removed when the stand-in ends.
"""
import argparse
import math
import os
import re
import signal
import sys
import tty

REPORT_SIZE = 64


def reply(command, value):
    text = "<%s(%s)" % (command, value)
    text += "%02X>" % (sum(text.encode("ascii")) & 0xFF)
    return text.encode("ascii").ljust(REPORT_SIZE, b"\0")


def drifting_levels():
    step = 0
    while True:
        level = 55.0 + 10.0 * math.sin(step / 20.0)
        yield "%.1f,%.1f,N,N" % (level, level + 2.0)
        step += 1


def cycling_levels(path):
    with open(path) as f:
        lines = [line.strip() for line in f if line.strip()]
    while True:
        for line in lines:
            yield line


def read_report(fd):
    report = b""
    while len(report) < REPORT_SIZE + 1:
        chunk = os.read(fd, REPORT_SIZE + 1 - len(report))
        if not chunk:
            raise EOFError
        report += chunk
    return report


def main():
    parser = argparse.ArgumentParser(description="Stand-in for the dB24 sound level meter.")
    parser.add_argument("path")
    parser.add_argument("levels", nargs="?")
    parser.add_argument("--time", choices="FSI", default="F")
    parser.add_argument("--weight", choices="AC", default="A")
    parser.add_argument("--range", choices=["30", "60"], default="30")
    args = parser.parse_args()

    levels = cycling_levels(args.levels) if args.levels else drifting_levels()
    answers = {"TIMW": args.time, "FRQR": args.weight, "RANGE": args.range}
    highest = [0.0, 0.0]
    flags = ["N", "N"]

    master, slave = os.openpty()
    tty.setraw(slave)
    # The slave stays open here, so its raw mode stays while the program reopens it.
    os.symlink(os.ttyname(slave), args.path)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        while True:
            report = read_report(master)
            match = re.match(r"<([A-Z]+)\(", report[1:].rstrip(b"\0").decode("ascii", "replace"))
            command = match.group(1) if match else ""
            if command == "SPL":
                value = next(levels)
                fields = value.split(",")
                highest = [max(highest[0], float(fields[0])), max(highest[1], float(fields[1]))]
                flags = fields[2:4]
            elif command == "MAX":
                value = "%.1f,%.1f,%s,%s" % (highest[0], highest[1], flags[0], flags[1])
            elif command in answers:
                value = answers[command]
            else:
                value = ""
            os.write(master, reply(command, value))
    except (KeyboardInterrupt, EOFError, OSError):
        pass
    finally:
        os.remove(args.path)


if __name__ == "__main__":
    main()
