#!/usr/bin/env bash
# The start: runs the game-server stand-in on a free port and the example host (the title scene, or the scene named as
# the first argument) with INN_SERVER_URL pointing at it. Commands come from standard input (tap NAME, type NAME TEXT,
# wait [N], show, quit). Build first: dotnet build Program.sln
set -u
cd "$(dirname "$0")/.."
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
# Waits for the server's own "listening" line: a connection made while .NET's HttpListener starts can crash it.
server_log=${INN_SERVER_LOG:-$(mktemp)}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" > "$server_log" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 600); do
    grep -q "listening" "$server_log" 2>/dev/null && break
    sleep 0.1
done
INN_SERVER_URL="http://127.0.0.1:$port/" dotnet example/bin/Debug/net10.0/Example.dll "$@"
