#!/usr/bin/env bash
# Собирает программу и запускает её вместе с заглушкой датчика (stubs/rf60x_standin.py,
# /dev/ttyUSB0, адрес 1, 9600 бод; нужны права root для ссылки в /dev), под Xvfb, если нет экрана.
set -e
cd "$(dirname "$0")"
dotnet build 001_LannoVel/LannoVel.csproj -nologo -v q
python3 stubs/rf60x_standin.py --link /dev/ttyUSB0 --address 1 --baud 9600 &
standin=$!
trap 'kill $standin' EXIT
sleep 1
cd 001_LannoVel/bin/Debug/net48
if [ -z "$DISPLAY" ]; then
    xvfb-run -a mono LannoVel.exe
else
    mono LannoVel.exe
fi
