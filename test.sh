#!/usr/bin/env bash
# Builds the module and its tests, then runs the tests with NUnit's console runner under Mono, on a display of its own Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build tests/Module1.Tests.csproj -nologo -v q
out="$PWD/tests/bin/Debug/net48"
export MONO_COM=MS LD_LIBRARY_PATH="$out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
. ./xvfb.sh
status=0
mono "$runner" "$out/Module1.Tests.dll" --noresult --work="$out" | tee "$out/test-output.txt" || status=$?
# The summary as one plain closing line.
sed -n 's/.*Test Count: [0-9]*, Passed: \([0-9]*\), Failed: \([0-9]*\).*/tests: \1 passed, \2 failed/p' "$out/test-output.txt"
exit $status
