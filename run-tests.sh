#!/usr/bin/env bash
# Installs Mono and Xvfb when they are missing, builds RenreLio and its tests, and runs the tests
# under Mono inside Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
packages="mono-devel libmono-system-windows-forms4.0-cil libmono-windowsbase4.0-cil xvfb"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
dotnet build tests/RenreLio.Tests.csproj -c Release
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Release/net48/RenreLio.Tests.dll -parallel none -noappdomain
