#!/usr/bin/env bash
# Starts the database side of the program: the local PostgreSQL cluster (Debian package "postgresql"), the role and
# database eshop5 (loaded from db/*.sql in name order when the database is new), and the SQL Server stand-in
# (stubs/SqlServer, TDS on 127.0.0.1:1433 -> PostgreSQL). Safe to run again: nothing is started twice.
#
#   db/start-db.sh            start what is not running
#   db/start-db.sh --reload   stop the stand-in, drop and recreate the database from db/*.sql, start again
#   db/start-db.sh --stop     stop the stand-in (PostgreSQL keeps running)
#
# Environment: SQLSTANDIN_PORT (default 1433); SQLSTANDIN_PG (Npgsql connection string, default built below).
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/.run"
DB=eshop5 DB_USER=eshop5 DB_PASS=eshop5
PORT="${SQLSTANDIN_PORT:-1433}"
PROJ="$ROOT/stubs/SqlServer"
DLL="$PROJ/bin/Release/net10.0/SqlServerStandIn.dll"
PIDFILE="$RUN/sqlserver.pid" LOG="$RUN/sqlserver.log"
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1

RELOAD=0 STOP=0
for a in "$@"; do
  case "$a" in
    --reload) RELOAD=1 ;;
    --stop) STOP=1 ;;
    -h|--help) sed -n '2,11p' "$0"; exit 0 ;;
    *) echo "unknown option: $a" >&2; exit 2 ;;
  esac
done
mkdir -p "$RUN"

as_postgres() {
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"
  elif [ "$(id -un)" = postgres ]; then "$@"
  else sudo -u postgres "$@"; fi
}
psql_admin() { as_postgres psql -X -q -v ON_ERROR_STOP=1 -d postgres "$@"; }

standin_pid() {   # pid of the running stand-in started by this script, or nothing
  [ -f "$PIDFILE" ] || return 0
  local pid; pid="$(cat "$PIDFILE")"
  if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null && grep -q SqlServerStandIn "/proc/$pid/cmdline" 2>/dev/null; then echo "$pid"; fi
}

stop_standin() {
  local pid; pid="$(standin_pid)"
  if [ -n "$pid" ]; then
    kill "$pid"
    for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    echo "SQL Server stand-in stopped (pid $pid)"
  fi
  rm -f "$PIDFILE"
}

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if [ "$STOP" = 1 ]; then stop_standin; exit 0; fi

# ---------------------------------------------------------------- PostgreSQL cluster
if ! command -v pg_lsclusters >/dev/null; then
  echo "PostgreSQL is not installed (apt-get install postgresql)" >&2; exit 1
fi
read -r PG_VER PG_NAME PG_PORT PG_STATUS _ < <(pg_lsclusters -h | head -n 1) || true
if [ -z "${PG_VER:-}" ]; then
  PG_VER="$(ls /usr/lib/postgresql | sort -n | tail -n 1)" PG_NAME=main
  pg_createcluster "$PG_VER" "$PG_NAME" >/dev/null
  read -r PG_VER PG_NAME PG_PORT PG_STATUS _ < <(pg_lsclusters -h | head -n 1)
fi
if [ "$PG_STATUS" != online ]; then
  pg_ctlcluster "$PG_VER" "$PG_NAME" start
fi
for _ in $(seq 60); do pg_isready -q -h 127.0.0.1 -p "$PG_PORT" && break; sleep 0.5; done
pg_isready -q -h 127.0.0.1 -p "$PG_PORT" || { echo "PostgreSQL did not start" >&2; exit 1; }
export SQLSTANDIN_PG="${SQLSTANDIN_PG:-Host=127.0.0.1;Port=$PG_PORT;Database=$DB;Username=$DB_USER;Password=$DB_PASS}"

# ---------------------------------------------------------------- role and database
if [ -z "$(psql_admin -tAc "SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER'")" ]; then
  psql_admin -c "CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASS'"
fi
psql_admin -c "ALTER ROLE $DB_USER SET search_path = dbo, public"

# a database loaded from other db/*.sql than these is loaded again
SUM="$(cat "$ROOT"/db/*.sql | sha1sum | cut -c1-40)"
if [ -n "$(psql_admin -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ] &&
   [ "$(psql_admin -tAc "SELECT shobj_description(oid, 'pg_database') FROM pg_database WHERE datname = '$DB'")" != "$SUM" ]; then
  echo "db/*.sql changed since the database was loaded: reloading"
  RELOAD=1
fi

if [ "$RELOAD" = 1 ]; then
  stop_standin
  psql_admin -c "DROP DATABASE IF EXISTS $DB WITH (FORCE)"
fi

if [ -z "$(psql_admin -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ]; then
  psql_admin -c "CREATE DATABASE $DB OWNER $DB_USER ENCODING 'UTF8' TEMPLATE template0"
  psql_admin -c "ALTER DATABASE $DB SET search_path = dbo, public"
  for f in "$ROOT"/db/*.sql; do
    [ -e "$f" ] || continue
    echo "loading db/$(basename "$f")"
    if ! PGPASSWORD="$DB_PASS" psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$PG_PORT" -U "$DB_USER" -d "$DB" -f "$f" \
         >>"$RUN/db-load.log" 2>&1; then
      echo "loading db/$(basename "$f") failed; see .run/db-load.log (the database was dropped again)" >&2
      tail -n 5 "$RUN/db-load.log" >&2
      psql_admin -c "DROP DATABASE IF EXISTS $DB WITH (FORCE)"
      exit 1
    fi
  done
  psql_admin -c "COMMENT ON DATABASE $DB IS '$SUM'"
  echo "database $DB created"
fi

# ---------------------------------------------------------------- SQL Server stand-in
NEED_BUILD=0
if [ ! -f "$DLL" ] || [ -n "$(find "$PROJ" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$DLL")" ]; then NEED_BUILD=1; fi
PID="$(standin_pid)"
if [ -n "$PID" ] && [ "$NEED_BUILD" = 1 ]; then
  echo "stubs/SqlServer changed since the build: restarting the stand-in"
  stop_standin; PID=""
fi
if [ -n "$PID" ]; then
  echo "SQL Server stand-in already running: pid $PID, 127.0.0.1:$PORT"
  exit 0
fi
if port_open "$PORT"; then
  echo "port $PORT is already taken by another process; not starting the stand-in" >&2; exit 1
fi
if [ "$NEED_BUILD" = 1 ]; then
  echo "building stubs/SqlServer"
  dotnet build -c Release -nologo -v q "$PROJ/SqlServer.csproj" >"$RUN/sqlserver-build.log" 2>&1 \
    || { tail -n 20 "$RUN/sqlserver-build.log" >&2; exit 1; }
  touch "$DLL"
fi
cd "$ROOT"
setsid bash -c 'echo $$ > "$0"; exec dotnet "$1" --port "$2" >>"$3" 2>&1 </dev/null' "$PIDFILE" "$DLL" "$PORT" "$LOG" &
for _ in $(seq 100); do
  [ -s "$PIDFILE" ] && port_open "$PORT" && break
  if [ -s "$PIDFILE" ] && ! kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then break; fi
  sleep 0.2
done
PID="$(standin_pid)"
if [ -z "$PID" ] || ! port_open "$PORT"; then
  echo "SQL Server stand-in did not start; last lines of .run/sqlserver.log:" >&2
  tail -n 20 "$LOG" >&2; exit 1
fi
echo "SQL Server stand-in started: pid $PID, 127.0.0.1:$PORT (log .run/sqlserver.log)"
