#!/usr/bin/env bash
# Builds the program and the tests, compile-checks the Windows (WPF) variant, and runs the tests
# under Mono in bin/, where XML\ is. Ends with the line 'N passed, N failed'.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$here/PDXplorer.slnx" -nologo -v q -clp:ErrorsOnly
dotnet build "$here/src/PDXplorer/PDXplorer.csproj" -nologo -v q -clp:ErrorsOnly -p:UseWPF=true -p:EnableWindowsTargeting=true
export MONO_IOMAP=all
export temp="${temp:-${TMPDIR:-/tmp}/pdxplorer-temp}"
mkdir -p "$temp"
cd "$here/bin"
rm -f TestResults.xml
run=(mono xunit.console.exe PDXplorer.Tests.dll -noappdomain -parallel none -xml TestResults.xml)
[ -n "$DISPLAY" ] || run=(xvfb-run -a "${run[@]}")
status=0
"${run[@]}" || status=$?
passed=$(grep -o 'passed="[0-9]*"' TestResults.xml | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' TestResults.xml | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$status" -eq 0 ] && [ -n "$passed" ] && [ "${failed:-1}" -eq 0 ]
