#!/bin/sh
# Stand-in for the serial scale (Libela ELSI, Mettler Toledo, Mettler Toledo Viper SW3) and its cable,
# a device these machines lack: a linked pty pair. The program opens PORT as its serial port (the
# settings' PortName); whatever is written to TEHTNICA is what the scale sends. It sends nothing by itself.
# Mono opens PORT only with ptyserial.so preloaded (see ptyserial.c).
# Usage: stubs/tehtnica.sh [PORT [TEHTNICA]]   (defaults: /tmp/tehtnica-port and /tmp/tehtnica)
exec socat pty,raw,echo=0,link="${1:-/tmp/tehtnica-port}" pty,raw,echo=0,link="${2:-/tmp/tehtnica}"
