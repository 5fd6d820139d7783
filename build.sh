#!/bin/sh
# Builds every part and the stand-ins, then runs all tests under Mono (on Xvfb when no display
# is set), with a Mono registry of the test run's own (HKLM in MONO_REGISTRY_PATH, HKCU in HOME).
set -e
cd "$(dirname "$0")"
stubs/win32/build.sh
dotnet build Framework.slnx
xvfb=
if [ -z "$DISPLAY" ]; then
  n=90
  while [ -e /tmp/.X11-unix/X$n ] || [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  export DISPLAY=:$n
  Xvfb "$DISPLAY" -screen 0 1280x800x24 >/dev/null 2>&1 &
  xvfb=$!
  sleep 2
fi
run=$(mktemp -d)
mkdir "$run/home"
status=0
MONO_REGISTRY_PATH=$run/registry HOME=$run/home stubs/run dotnet test tests/Framework.Tests.csproj --no-build "$@" || status=$?
[ -z "$xvfb" ] || kill "$xvfb"
exit $status
