#!/usr/bin/env bash
# Starts MariaDB (if not up) and the service host: net.tcp on 127.0.0.1:8523 (settings in App.config).
set -e
cd "$(dirname "$0")"
../db/start-mariadb.sh
dotnet build AccessControl_V2_Service.csproj -nologo -v q
cd bin/Debug/net48 && exec mono AccessControl_V2_Service.exe
