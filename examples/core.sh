#!/usr/bin/env bash
# Пример библиотеки Core: профиль с окнами измерений в CC_GraphArea и CC_GraphView, ZGArea,
# сетка из профилей в STL и обратно, упрощение облака точек.
set -e
cd "$(dirname "$0")/CoreExample"
dotnet build -nologo -v q
cd bin/Debug/net48
if [ -z "$DISPLAY" ]; then
    xvfb-run -a mono CoreExample.exe
else
    mono CoreExample.exe
fi
