#!/usr/bin/env bash
# Stands in for SQL Server: installs and starts PostgreSQL on 127.0.0.1:5432 (Debian's package),
# then builds and starts the TDS stand-in (stubs/SqlServer) on 127.0.0.1:${SQLSERVER_PORT:-1433}.
#   start.sh                  PostgreSQL and the stand-in (log: /tmp/sqlserver-standin.log)
#   start.sh --postgres-only  PostgreSQL alone (the tests start their own stand-in)
# The stand-in reaches PostgreSQL as user postgres, password postgres (SQLSERVER_POSTGRES overrides).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${SQLSERVER_PORT:-1433}"

if ! command -v pg_ctlcluster >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
version="$(ls /usr/lib/postgresql | sort -n | tail -1)"
if ! pg_lsclusters -h | grep -q "^$version main "; then
  pg_createcluster "$version" main >/dev/null
fi
if ! pg_lsclusters -h | grep -q "^$version main .* online"; then
  pg_ctlcluster "$version" main start
fi
for _ in $(seq 1 30); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 1; done
su postgres -c "psql -q -c \"ALTER ROLE postgres PASSWORD 'postgres'\"" >/dev/null

[ "${1:-}" = "--postgres-only" ] && exit 0

if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
  echo "port $port already in use: stand-in not started" >&2
  exit 0
fi
dotnet build "$here/SqlServer.csproj" -c Release -nologo -v q -clp:ErrorsOnly
nohup dotnet "$here/bin/Release/net10.0/SqlServer.dll" "$port" >>/tmp/sqlserver-standin.log 2>&1 &
echo $! >/tmp/sqlserver-standin.pid
for _ in $(seq 1 30); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && { echo "SQL Server stand-in on 127.0.0.1:$port (pid $(cat /tmp/sqlserver-standin.pid))"; exit 0; }
  sleep 1
done
echo "SQL Server stand-in did not start; see /tmp/sqlserver-standin.log" >&2
exit 1
