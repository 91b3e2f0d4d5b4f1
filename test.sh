#!/usr/bin/env bash
# Builds everything and runs every test under Mono (windows under Xvfb when there is no display).
set -eu
cd "$(dirname "$0")"
dotnet build Wit.sln -nologo -v q
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.4.1" -path '*net452*' -name xunit.console.exe | head -n 1)
xvfb=""
[ -n "${DISPLAY:-}" ] || xvfb="xvfb-run -a"
MONO_IOMAP=all $xvfb mono "$runner" tests/Module.Tests/bin/Debug/net48/Module.Tests.dll -parallel none -noappdomain "$@"
