#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds every part and runs all tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-devel xvfb
fi
dotnet build SeldeTec.slnx
# The tests' user folders (Documents, AppData, Localdata under Mono) go to a temporary place.
folders=$(mktemp -d)
DOTNET_CLI_HOME="${DOTNET_CLI_HOME:-${HOME:-/root}}" HOME="$folders" XDG_CONFIG_HOME="$folders/config" XDG_DATA_HOME="$folders/data" \
  xvfb-run -a dotnet test SeldeTec.slnx --no-build
