#!/usr/bin/env bash
# Ставит недостающее (Mono, libgdiplus, Xvfb), собирает всё и запускает тесты.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libgdiplus xvfb xauth
fi
dotnet build tests/Tests.csproj -nologo -v q
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow
