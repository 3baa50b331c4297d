#!/usr/bin/env bash
# Starts the club server stand-in (stubs/Server) and, once it answers, the device host
# (stubs/AndroidHost) on this terminal. Commands are read from standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Member.sln -v q -nologo >&2
dotnet stubs/Server/bin/Debug/net10.0/Server.dll >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do sleep 0.5; done
dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll
