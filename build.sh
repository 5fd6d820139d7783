#!/bin/sh
# Builds every part and the stand-ins, then runs all tests under Mono (on Xvfb when no display
# is set), with the test run's own Mono registry for HKLM.
set -e
cd "$(dirname "$0")"
stubs/win32/build.sh
dotnet build Framework.slnx
if [ -z "$DISPLAY" ]; then
  export DISPLAY=:97
  Xvfb "$DISPLAY" -screen 0 1280x800x24 >/dev/null 2>&1 &
  trap "kill $!" EXIT
  sleep 2
fi
MONO_REGISTRY_PATH=$(mktemp -d)
export MONO_REGISTRY_PATH
stubs/run dotnet test tests/Framework.Tests.csproj --no-build "$@"
