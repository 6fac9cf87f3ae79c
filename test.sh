#!/usr/bin/env bash
# Builds everything (the GX assembly, the host stand-in, gxhost and the tests) and runs the tests
# under Mono inside a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build geocsusace.slnx -nologo -v quiet
# The README's example of a dialog's caller, so that it keeps compiling.
mcs -out:stubs/Host/bin/ModelTargetsXYChannels.exe -r:stubs/Host/bin/geocsusace_gxnet.dll -r:stubs/Host/bin/GXNet.dll -r:System.Windows.Forms examples/ModelTargetsXYChannels.cs
export MONO_IOMAP=all
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/geocsusace_gxnet.Tests.dll "$@"
