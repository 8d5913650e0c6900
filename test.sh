#!/bin/bash
# Builds the solution and runs the NUnit tests: ./test.sh
# Starts what the tests need and stops what it started: Xvfb (when no display is set), cupsd with the
# cups-pdf queues PDF and Etikete (when missing) and the scale stand-in (stubs/tehtnica.sh).
# The tests run with HOME in build/, so the page setup values they write stay out of the user's registry.
set -eu
cd "$(dirname "$0")"

xbuild /nologo /v:minimal WebPostnoOkence.sln
mkdir -p build
gcc -shared -fPIC -o build/ptyserial.so stubs/ptyserial.c -ldl

zagnani=()
trap 'kill "${zagnani[@]}" 2>/dev/null || true' EXIT

if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1280x800x24 >/dev/null 2>&1 &
    zagnani+=($!)
    export DISPLAY=:99
fi

if ! pgrep -x cupsd >/dev/null; then
    cupsd -f &
    zagnani+=($!)
fi
for i in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
for tiskalnik in PDF Etikete; do
    lpstat -p "$tiskalnik" >/dev/null 2>&1 ||
        lpadmin -p "$tiskalnik" -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
done

stubs/tehtnica.sh &
zagnani+=($!)
for i in $(seq 50); do [ -e /tmp/tehtnica ] && [ -e /tmp/tehtnica-port ] && break; sleep 0.1; done

mkdir -p build/home
HOME="$PWD/build/home" LD_PRELOAD="$PWD/build/ptyserial.so" timeout 600 nunit-console -nologo -noshadow -noresult tests/bin/Debug/Tests.dll
