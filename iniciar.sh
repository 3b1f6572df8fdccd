#!/usr/bin/env bash
# Starts WeltaTra's back end with the stand-ins it needs: PostgreSQL (SQL Server's stand-in) with the database
# weltatra, the OneSignal, SMTP and watch-gateway stand-ins on the ports of WeltaTra.WebApi/App.config, and the
# host on UrlDaApi. Ctrl-C stops the host and the stand-ins.
set -euo pipefail
cd "$(dirname "$0")"
config=WeltaTra.WebApi/App.config
valor() { grep -oP "key=\"$1\" value=\"${2:-}\K[0-9]+" "$config"; }

bash stubs/banco.sh weltatra
dotnet build WeltaTra.WebApi -nologo -v q -clp:ErrorsOnly

trap 'kill $(jobs -p) 2>/dev/null' EXIT
python3 stubs/onesignal.py "$(valor OneSignalUrl 'http://[^:]+:')" &
python3 -W ignore -m smtpd -n -c DebuggingServer "127.0.0.1:$(valor SmtpPorta)" &
python3 stubs/gateway.py "$(valor PortaServidor)" "$(valor PortaServidor2)" &
dotnet WeltaTra.WebApi/bin/Debug/net10.0/WeltaTra.WebApi.dll
