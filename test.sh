#!/usr/bin/env bash
# Builds and tests on a new database: starts the program (start.sh) on empleados_prueba, waits for
# the page, runs the tests in tests/ and stops what start.sh started.
set -e
cd "$(dirname "$0")"
if command -v pg_isready >/dev/null; then
    pg_isready -q || { rm -f /var/run/postgresql/.s.PGSQL.5432.lock; pg_ctlcluster 15 main start; }
    runuser -u postgres -- dropdb --if-exists empleados_prueba
fi
# The page runs in a culture whose short dates put the day first (es-MX: dd/MM/yyyy).
LANG=es_MX.UTF-8 DB=empleados_prueba ./start.sh &
trap 'kill $! 2>/dev/null; wait' EXIT
for i in $(seq 300); do
    kill -0 $! || exit 1
    curl -sf -o /dev/null http://127.0.0.1:8080/Default.aspx && break
    sleep 1
done
dotnet test tests
