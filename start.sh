#!/usr/bin/env bash
# Builds and starts the service (bash start.sh) or the window (bash start.sh window) under Mono, in
# the culture the code was written for. Both run in run/, where C:\TSSQL\... lands with MONO_IOMAP.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q InterfazDispositivos.sln
bash stubs/cert.sh
mkdir -p "run/C:/TSSQL/backup-logs"
[ -f "run/C:/TSSQL/InterfazDispositivo.ini" ] || cp nancyCom/InterfazDispositivo.ini "run/C:/TSSQL/"
cd run
export MONO_IOMAP=all LANG=es_AR.UTF-8
if [ "$1" = window ]; then
  exe=../Hasar2G/bin/Debug/net48/InterfazDispositivos.exe
  if [ -n "$DISPLAY" ]; then exec mono "$exe"; else exec xvfb-run -a mono "$exe"; fi
fi
exec mono ../nancyCom/bin/Debug/net48/nancyCom.exe
