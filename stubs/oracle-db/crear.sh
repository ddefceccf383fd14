#!/usr/bin/env bash
# Stand-in for the Oracle server with the ERP schema (none can be had here): a PostgreSQL database
# on 127.0.0.1. As root: starts the cluster if it is down, (re)creates the role and the database
# dalrazo, then loads the SQL files of this folder in name order and any files given as arguments.
set -euo pipefail
v_carpeta=$(cd "$(dirname "$0")" && pwd)
v_ficheros=()
for v_fichero in "$@"; do
    v_ficheros+=("$(cd "$(dirname "$v_fichero")" && pwd)/$(basename "$v_fichero")")
done
v_version=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$v_version *main " || pg_createcluster "$v_version" main >/dev/null
pg_ctlcluster "$v_version" main status >/dev/null 2>&1 || pg_ctlcluster "$v_version" main start
v_admin="runuser -u postgres -- psql -q -v ON_ERROR_STOP=1"
$v_admin -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'dalrazo'" | grep -q 1 \
    || $v_admin -c "CREATE ROLE dalrazo LOGIN PASSWORD 'dalrazo'"
$v_admin -c "DROP DATABASE IF EXISTS dalrazo WITH (FORCE)"
$v_admin -c "CREATE DATABASE dalrazo OWNER dalrazo"
for v_fichero in "$v_carpeta"/*.sql "${v_ficheros[@]}"; do
    PGPASSWORD=dalrazo psql -q -v ON_ERROR_STOP=1 "host=127.0.0.1 user=dalrazo dbname=dalrazo" -f "$v_fichero" >/dev/null
done
echo "Base de datos dalrazo preparada en 127.0.0.1:5432"
