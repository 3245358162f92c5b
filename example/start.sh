#!/usr/bin/env bash
# Starts the levels.example stand-in server on a levels folder, then the game's host, which reads
# commands from standard input; the server is stopped when the host ends.
# Usage: example/start.sh [FOLDER]   FOLDER: one subfolder per user (default ./community-levels)
# LEVEL_SERVER_PORT picks the port (8080); LEVELS_DATA_PATH (the local levels and settings) is the user's.
set -e
root="$(dirname "$0")/.."
folder="${1:-./community-levels}"
port="${LEVEL_SERVER_PORT:-8080}"
mkdir -p "$folder"
dotnet build "$root/stubs/LevelServer" -v q --nologo >&2
dotnet build "$root/example" -v q --nologo >&2
dotnet "$root/stubs/LevelServer/bin/Debug/net10.0/LevelServer.dll" "$folder" "$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
# Wait until it listens.
for i in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
kill -0 "$server"  # still running: it got the port
http_proxy="http://127.0.0.1:$port" dotnet run --no-build --project "$root/example"
