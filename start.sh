#!/usr/bin/env bash
# Starts the app on the device stand-in, reading device commands from standard input (see README).
# The server stand-in is started first when it is built, and the device reaches it through http_proxy.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TabFiscMobile.slnx -nologo -v q > /tmp/tabfisc-build.log 2>&1 || { cat /tmp/tabfisc-build.log; exit 1; }
PORT=${PORT:-8088}
if [ -f stubs/server/bin/Debug/net48/Server.exe ]; then
    mono stubs/server/bin/Debug/net48/Server.exe "$PORT" > /tmp/tabfisc-server.log 2>&1 &
    trap 'kill $! 2>/dev/null' EXIT
    export http_proxy="http://127.0.0.1:$PORT"
fi
mono stubs/Device/bin/Debug/net48/Device.exe
