#!/usr/bin/env bash
# Пример элемента UCSettings620 вместе с двумя заглушками сканеров (127.0.0.1 и 127.0.0.2).
set -e
cd "$(dirname "$0")/.."
dotnet build examples/ScannerExample/ScannerExample.csproj -nologo -v q
python3 stubs/rf620_standin.py --ip 127.0.0.1 --serial 620001 &
first=$!
python3 stubs/rf620_standin.py --ip 127.0.0.2 --serial 620002 &
second=$!
trap 'kill $first $second' EXIT
sleep 1
export RF620_HOSTS=127.0.0.1,127.0.0.2
cd examples/ScannerExample/bin/Debug/net48
if [ -z "$DISPLAY" ]; then
    xvfb-run -a mono ScannerExample.exe
else
    mono ScannerExample.exe
fi
