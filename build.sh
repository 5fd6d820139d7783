#!/bin/sh
# Builds every part and the stand-ins, then runs all tests under Mono (on Xvfb when no display
# is set), with the test run's own Mono registry for HKLM.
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
MONO_REGISTRY_PATH=$(mktemp -d)
export MONO_REGISTRY_PATH
status=0
stubs/run dotnet test tests/Framework.Tests.csproj --no-build "$@" || status=$?
[ -z "$xvfb" ] || kill "$xvfb"
exit $status
