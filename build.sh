#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds every part and runs all tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-devel xvfb
fi
dotnet build SeldeTec.slnx
xvfb-run -a dotnet test SeldeTec.slnx --no-build
