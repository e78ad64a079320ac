#!/usr/bin/env bash
# Builds the example (the host's part, example/) and runs it with Mono: under Xvfb unless a display
# is set. The exit code is the program's.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build example/Host.csproj -nologo -v q
out="$PWD/example/bin/Debug/net48"
export MONO_COM=MS LD_LIBRARY_PATH="$out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
if [ -z "$DISPLAY" ]; then
    . ./xvfb.sh
fi
mono "$out/Host.exe"
