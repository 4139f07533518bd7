#!/usr/bin/env bash
# Stand-in for the real update server: usage update-server.sh VERSION [PORT].
# Builds a stand-in EvmeTo.exe (EvmeTo.cs beside this script), packs it as EvmeTo-vVERSION.zip,
# serves it with the built InstallerEvmeTo.exe and a stand-in helper, and writes version.json with
# their URLs and SHA-256. It serves on 127.0.0.1 only, from $EVMETO_SERVER_DIR (default
# /tmp/evmeto-update-server); an earlier run's packages stay there.
set -e
VERSION=${1:?usage: update-server.sh VERSION [PORT]}
PORT=${2:-8765}
HERE=$(cd "$(dirname "$0")" && pwd)
OUT=${EVMETO_SERVER_DIR:-/tmp/evmeto-update-server}
INSTALLER="$HERE/../src/bin/Debug/net48/InstallerEvmeTo.exe"
BASE="http://127.0.0.1:$PORT"

[ -f "$INSTALLER" ] || dotnet build "$HERE/../src/InstallerEvmeTo.csproj" >/dev/null
mkdir -p "$OUT/package"
rm -f "$OUT/package/"*
mcs -nologo -out:"$OUT/package/EvmeTo.exe" "$HERE/EvmeTo.cs"
echo "$VERSION" > "$OUT/package/version.txt"
rm -f "$OUT/EvmeTo-v$VERSION.zip"
(cd "$OUT/package" && python3 -m zipfile -c "../EvmeTo-v$VERSION.zip" EvmeTo.exe version.txt)
cp "$INSTALLER" "$OUT/InstallerEvmeTo.exe"
echo "stand-in helper $VERSION" > "$OUT/HelperEvmeTo.exe"

sha() { sha256sum "$OUT/$1" | cut -d' ' -f1; }
cat > "$OUT/version.json" <<JSON
{
  "LatestVersion": "$VERSION",
  "DownloadUrlWindows": "$BASE/EvmeTo-v",
  "Sha256Windows": "$(sha "EvmeTo-v$VERSION.zip")",
  "DownloadUrlInstaller": "$BASE/InstallerEvmeTo.exe",
  "Sha256Installer": "$(sha InstallerEvmeTo.exe)",
  "DownloadUrlHelper": "$BASE/HelperEvmeTo.exe",
  "Sha256Helper": "$(sha HelperEvmeTo.exe)"
}
JSON

echo "EVMETO_VERSION_URL=$BASE/version.json"
exec python3 -m http.server --bind 127.0.0.1 --directory "$OUT" "$PORT"
