#!/usr/bin/env bash
# Starts the game server stand-in on loopback, then the game with GAME_SERVER pointing at it; the
# server stops when the game ends. PORT picks the port (default 5080).
set -euo pipefail
cd "$(dirname "$0")"
url="http://127.0.0.1:${PORT:-5080}"
dotnet build -nologo -v q stubs/GameServer/GameServer.csproj > /dev/null
exec 3> >(exec dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$url/" >&2)
GAME_SERVER="$url" dotnet run --project host
