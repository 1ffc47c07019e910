#!/usr/bin/env bash
# Starts PDXplorer under Mono, building it first when the build is missing or older than a source.
#   ./start.sh [package.pdx]
# PDX_PROGRAM names another program of bin/: PDXViewerComparer, or FindFormExample (needs a package).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
program="${PDX_PROGRAM:-PDXplorer}"
if [ ! -f "$here/bin/$program.exe" ] || [ -n "$(find "$here/src" "$here/examples" "$here/stubs" -type f -newer "$here/bin/$program.exe" -print -quit)" ]; then
  dotnet build "$here/PDXplorer.slnx" -nologo -v q >&2
fi
export MONO_IOMAP=all
export temp="${temp:-${TMPDIR:-/tmp}/pdxplorer-temp}"
mkdir -p "$temp"
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a mono "$here/bin/$program.exe" "$@"
fi
exec mono "$here/bin/$program.exe" "$@"
