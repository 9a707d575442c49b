#!/usr/bin/env bash
# Builds the solution and runs every test under Mono, in a virtual display for the form tests.
set -e
cd "$(dirname "$0")"
dotnet build FableExplorer.sln -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/FableExplorer.Tests.dll -noshadow "$@"
