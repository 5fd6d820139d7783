#!/bin/sh
# Builds the Windows API stand-in into stubs/lib: one object under each DLL's name.
set -e
cd "$(dirname "$0")"
mkdir -p ../lib
gcc -shared -fPIC -O2 -Wall -o ../lib/libuser32.so win32.c -lX11 -lpthread
for dll in kernel32 advapi32 gdi32 dwmapi setupapi cfgmgr32; do cp ../lib/libuser32.so ../lib/lib$dll.so; done
