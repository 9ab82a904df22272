#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests, then runs the tests under Mono, one at a time
# (the add-in keeps its settings folder, language and constants in process-wide statics).
# The last line is "N passed, N failed"; the exit code is non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# Settings and application data of this run only (Mono keeps them under the XDG folders).
XDG_CONFIG_HOME=$(mktemp -d) && XDG_DATA_HOME=$(mktemp -d) && export XDG_CONFIG_HOME XDG_DATA_HOME
dotnet build tests/EvriTra.SmartBrowser.Tests.csproj -nologo -v q || exit 1
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mkdir -p tests/results
xvfb-run -a mono "$runner" tests/bin/Debug/EvriTra.SmartBrowser.Tests.dll -noshadow -parallel none -xml tests/results/results.xml
code=$?
count() { grep -o "$1=\"[0-9]*\"" tests/results/results.xml 2>/dev/null | head -1 | grep -o '[0-9]*' || echo 0; }
echo "$(count passed) passed, $(count failed) failed"
exit $code
