#!/usr/bin/env bash
# Собирает и запускает программу (под Xvfb, если нет экрана).
set -e
cd "$(dirname "$0")"
dotnet build 001_LannoVel/LannoVel.csproj -nologo -v q
cd 001_LannoVel/bin/Debug/net48
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a mono LannoVel.exe
fi
exec mono LannoVel.exe
