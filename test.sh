#!/usr/bin/env bash
# Builds the program, the SlimDX stand-in, the add-ons and the tests, then runs the tests under mono on a virtual screen.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PmxEditor.slnx
export MONO_IOMAP=all
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/PmxEditor.Tests/bin/Debug/net48/PmxEditor.Tests.dll
