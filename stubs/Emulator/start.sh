#!/usr/bin/env bash
# Starts the stand-in servers on 127.0.0.1, then the emulator with the servers as its HTTP proxy;
# the servers stop when the emulator ends. Commands come from standard input. Server settings
# (PromoFolder, Facebook:User, Facebook:Refuse) may follow as arguments, e.g. --Facebook:Refuse=true
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${PORT:-5080}"
dotnet build "$here/Emulator.csproj" -v q -nologo >&2
dotnet build "$here/../Servers/Servers.csproj" -v q -nologo >&2
dotnet "$here/../Servers/bin/Debug/net10.0/Servers.dll" --urls "http://127.0.0.1:$port" "$@" >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do kill -0 $server || exit 1; sleep 0.2; done
http_proxy="http://127.0.0.1:$port" HTTP_PROXY="http://127.0.0.1:$port" no_proxy="" \
  dotnet "$here/bin/Debug/net10.0/Emulator.dll"
