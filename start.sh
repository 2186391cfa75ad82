#!/usr/bin/env bash
# Builds and serves the page at http://127.0.0.1:8080/Default.aspx: PostgreSQL 15 with the
# project's database (db/schema.sql, loaded when the database is new), the SQL Server stand-in
# (stubs/SqlServer) on 127.0.0.1:1433, fastcgi-mono-server4 and nginx. Runs until stopped
# (Ctrl+C), then stops all it started but PostgreSQL. DB names the database (empleados).
set -e
cd "$(dirname "$0")"
DB=${DB:-empleados}
faltan=$(for p in mono-devel mono-fastcgi-server4 nginx postgresql-15; do dpkg-query -W -f '${db:Status-Abbrev}' $p 2>/dev/null | grep -q ^ii || echo $p; done)
if [ -n "$faltan" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $faltan
fi
dotnet build src -nologo -v q
dotnet build stubs/SqlServer -nologo -v q
# A cluster stopped uncleanly may leave its socket lock file naming a process that lives again,
# and PostgreSQL would then refuse to start.
pg_isready -q || { rm -f /var/run/postgresql/.s.PGSQL.5432.lock; pg_ctlcluster 15 main start; }
runuser -u postgres -- psql -qc "CREATE ROLE \"$(id -un)\" SUPERUSER LOGIN" 2>/dev/null || true
if createdb "$DB" 2>/dev/null; then
    psql -q -v ON_ERROR_STOP=1 -d "$DB" -f db/schema.sql
fi
mkdir -p run
trap 'kill $(jobs -p) 2>/dev/null' EXIT
trap exit INT TERM
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 1433 "Host=/var/run/postgresql;Database=$DB;Username=$(id -un)" &
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf &
echo "Serving http://127.0.0.1:8080/Default.aspx"
wait
