#!/usr/bin/env bash
# Starts the game server stand-in and the web host stand-in in the background, then the Player (the game) in the foreground.
# Usage: ./start.sh [script]   (commands from the script file, else from standard input)
# WEB_UPDATE=none: the web host offers no update (an empty UpZipName.txt).
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v q >/dev/null || exit 1
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 61000 "${PLAYER_DATA:-.player-data}/server" > server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
dotnet stubs/WebHost/bin/Debug/net10.0/WebHost.dll 61001 "${PLAYER_DATA:-.player-data}/web" $WEB_UPDATE > web.log 2>&1 &
web=$!
trap 'kill $server $web 2>/dev/null' EXIT
sleep 1
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
