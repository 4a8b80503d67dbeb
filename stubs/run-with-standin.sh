#!/usr/bin/env bash
# Runs a command against the licence-manager stand-in (stubs/LicenseManagerStandIn):
# builds and starts it on https://localhost:44396/, waits until it answers, runs the
# command with SSL_CERT_FILE set to the system bundle plus the stand-in's certificate,
# stops the stand-in and returns the command's exit code.
# Use: bash stubs/run-with-standin.sh COMMAND [ARGS...]
set -u
here=$(cd "$(dirname "$0")" && pwd)
work=$(mktemp -d)
pid=
cleanup() { [ -n "$pid" ] && kill "$pid" 2>/dev/null && wait "$pid" 2>/dev/null; rm -rf "$work"; }
trap cleanup EXIT

if ! dotnet build "$here/LicenseManagerStandIn" -c Release -o "$work/bin" -nologo -v q </dev/null >"$work/build.log" 2>&1; then
  cat "$work/build.log"; echo "stand-in: build failed" >&2; exit 1
fi
dotnet "$work/bin/LicenseManagerStandIn.dll" "$work/standin.pem" </dev/null >"$work/standin.log" 2>&1 &
pid=$!

ready=
for _ in $(seq 1 150); do
  if [ -s "$work/standin.pem" ] && (exec 3<>/dev/tcp/127.0.0.1/44396) 2>/dev/null; then ready=1; break; fi
  kill -0 "$pid" 2>/dev/null || break
  sleep 0.2
done
if [ -z "$ready" ]; then cat "$work/standin.log"; echo "stand-in: did not start" >&2; exit 1; fi

cat /etc/ssl/certs/ca-certificates.crt "$work/standin.pem" > "$work/ca-bundle.crt" 2>/dev/null || cp "$work/standin.pem" "$work/ca-bundle.crt"
SSL_CERT_FILE="$work/ca-bundle.crt" "$@"
exit $?
