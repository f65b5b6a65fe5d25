#!/usr/bin/env bash
# ./build.sh        builds every project of the solution
# ./build.sh test   builds and runs all tests (under Mono)
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
if [ "${1:-}" = "test" ]; then
    dotnet test TabFiscMobile.slnx
else
    dotnet build TabFiscMobile.slnx
fi
