#!/usr/bin/env bash
# Builds the module and its tests, then runs the tests with NUnit's console runner under Mono, on a display of its own Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build tests/Module1.Tests.csproj -nologo -v q
out="$PWD/tests/bin/Debug/net48"
export MONO_COM=MS LD_LIBRARY_PATH="$out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
# Xvfb picks a free display and writes its number once it takes clients; if it does not, its own messages say why.
exec 3< <(exec Xvfb -displayfd 1 -nolisten tcp 2>"$out/xvfb.log")
xvfb=$!
trap 'kill $xvfb 2>/dev/null' EXIT
if ! read -r -t 60 display <&3; then
    echo "Xvfb did not start:" >&2
    cat "$out/xvfb.log" >&2
    exit 1
fi
export DISPLAY=":$display"
status=0
mono "$runner" "$out/Module1.Tests.dll" --noresult --work="$out" | tee "$out/test-output.txt" || status=$?
# The summary as one plain closing line.
sed -n 's/.*Test Count: [0-9]*, Passed: \([0-9]*\), Failed: \([0-9]*\).*/tests: \1 passed, \2 failed/p' "$out/test-output.txt"
exit $status
