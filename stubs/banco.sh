#!/usr/bin/env bash
# Stand-in for WeltaTra's SQL Server: starts this machine's PostgreSQL 15 (as root), creates the role weltatra and
# the database named by $1, and loads schema.sql into it when the schema is missing or when $2 is "--recriar".
set -euo pipefail
banco=$1
aqui=$(cd "$(dirname "$0")" && pwd)
pg_lsclusters -h | grep -q '^15 main' || pg_createcluster 15 main
pg_ctlcluster 15 main start >/dev/null 2>&1 || pg_lsclusters -h | grep -q '^15 main .* online'
psql_() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtAX $*"; }
[ -n "$(psql_ "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'weltatra'\"")" ] || psql_ "-c \"CREATE ROLE weltatra LOGIN PASSWORD 'weltatra'\""
[ -n "$(psql_ "-c \"SELECT 1 FROM pg_database WHERE datname = '$banco'\"")" ] || psql_ "-c \"CREATE DATABASE $banco OWNER weltatra\""
if [ "${2:-}" = "--recriar" ] || [ -z "$(PGPASSWORD=weltatra psql -h 127.0.0.1 -U weltatra -d "$banco" -qtAX -c "SELECT 1 FROM pg_namespace WHERE nspname = 'dbo'")" ]; then
  PGPASSWORD=weltatra PGOPTIONS="-c client_min_messages=warning" psql -h 127.0.0.1 -U weltatra -d "$banco" -v ON_ERROR_STOP=1 -q -f "$aqui/schema.sql"
fi
