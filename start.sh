#!/usr/bin/env bash
# Starts the program on this machine, everything on 127.0.0.1:
#   1. builds the solution when 007_EVMETOR/site/bin lacks EVMETOR.ESHOP5.Web.dll or a source is newer than the build;
#   2. db/start-db.sh: PostgreSQL, the eshop5 database, the SQL Server stand-in (stubs/SqlServer) on port 1433;
#   3. the licence stand-in (stubs/Licence) on LICENCE_PORT and the WeChat services stand-in (stubs/WeiXin) on WEIXIN_PORT;
#   4. fastcgi-mono-server4 for the web root 007_EVMETOR/site and nginx in front of it (a private nginx.conf in .run/),
#      then waits until /Login.aspx answers 200 and prints the URL and the pids.
# Run again, it stops what it started before (pid files in .run/) and starts afresh.
#
#   ./start.sh          start (or restart)
#   ./start.sh stop     stop what start.sh started (PostgreSQL itself keeps running)
#
# Settings (environment): PORT web port (8080), FASTCGI_PORT (PORT+1000), LICENCE_PORT (8091, as LicenceServiceUrl in
# site/web.config), WEIXIN_PORT (8092, as the WeChat service addresses in db/90_seed.sql), START_TIMEOUT seconds to wait for the login page (180). Logs: .run/*.log, .run/nginx/logs/.
set -uo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="$ROOT/.run"
SITE="$ROOT/007_EVMETOR/site"
WEB_DLL="$SITE/bin/EVMETOR.ESHOP5.Web.dll"
SLN="$ROOT/EVMETOR.ESHOP5.slnx"
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-$((PORT + 1000))}"
LICENCE_PORT="${LICENCE_PORT:-8091}"
WEIXIN_PORT="${WEIXIN_PORT:-8092}"
START_TIMEOUT="${START_TIMEOUT:-180}"
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1

say() { echo "start.sh: $*"; }
fail() { echo "start.sh: $*" >&2; exit 1; }

# pid from .run/<name>.pid if that process still runs and its command line holds <pattern>
running_pid() {
  local f="$RUN/$1.pid" pid
  [ -s "$f" ] || return 0
  pid="$(cat "$f")"
  if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null && tr '\0' ' ' <"/proc/$pid/cmdline" 2>/dev/null | grep -q -- "$2"; then
    echo "$pid"
  fi
}

stop_one() {   # name pattern
  local pid; pid="$(running_pid "$1" "$2")"
  if [ -n "$pid" ]; then
    kill "$pid" 2>/dev/null
    for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -0 "$pid" 2>/dev/null && kill -9 "$pid" 2>/dev/null
    say "stopped $1 (pid $pid)"
  fi
  rm -f "$RUN/$1.pid"
}

stop_all() {
  stop_one nginx "nginx"
  stop_one fastcgi "fastcgi-mono-server4"
  stop_one licence "licence-bin"
  stop_one weixin "weixin-bin"
  if [ -x "$ROOT/db/start-db.sh" ]; then "$ROOT/db/start-db.sh" --stop; fi
}

# starts "$@" in its own session with output to a log; writes the pid file
spawn() {   # name log command...
  local name="$1" log="$2"; shift 2
  setsid bash -c 'echo $$ >"$0"; log="$1"; shift; exec "$@" >>"$log" 2>&1 </dev/null' "$RUN/$name.pid" "$log" "$@" &
  for _ in $(seq 50); do [ -s "$RUN/$name.pid" ] && break; sleep 0.1; done
}

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

http_code() {   # url -> status code, 000 when no answer
  if command -v curl >/dev/null; then
    curl -s -o /dev/null -m 60 -w '%{http_code}' "$1" || true
  else
    python3 - "$1" <<'EOF'
import sys, urllib.request, urllib.error
try: print(urllib.request.urlopen(sys.argv[1], timeout=60).status)
except urllib.error.HTTPError as e: print(e.code)
except Exception: print("000")
EOF
  fi
}

show_logs() {
  for f in "$RUN/fastcgi.log" "$RUN/nginx/logs/error.log"; do
    [ -s "$f" ] && { echo "--- last lines of ${f#$ROOT/}" >&2; tail -n 20 "$f" >&2; }
  done
}

mkdir -p "$RUN"
case "${1:-start}" in
  stop) stop_all; exit 0 ;;
  start|restart) ;;
  -h|--help) sed -n '2,14p' "$0"; exit 0 ;;
  *) fail "unknown command: $1 (start or stop)" ;;
esac

stop_all

# ------------------------------------------------------------------ 1. build
in_solution=0
grep -q 'EVMETOR.ESHOP5.Web.csproj' "$SLN" 2>/dev/null && in_solution=1
if [ "$in_solution" = 1 ]; then
  stamp="$RUN/build.stamp" ref="$WEB_DLL"
  [ "$stamp" -nt "$ref" ] && ref="$stamp"
  newer=""
  if [ -f "$WEB_DLL" ]; then
    newer="$(find "$ROOT" \( -name .git -o -name .run -o -name bin -o -name obj -o -path "$ROOT/stubs" -o -path "$ROOT/tests" \
      -o -path "$SITE" \) -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -name '*.targets' \
      -o -name '*.slnx' -o -name '*.resx' \) -newer "$ref" -print -quit)"
  fi
  if [ ! -f "$WEB_DLL" ] || [ -n "$newer" ]; then
    say "building the solution (log .run/build.log)"
    if ! dotnet build "$SLN" -c Release -nologo >"$RUN/build.log" 2>&1; then
      grep -E ' error ' "$RUN/build.log" | sort -u | tail -n 20 >&2
      fail "the build failed; see .run/build.log"
    fi
    touch "$stamp"
  fi
fi

# ------------------------------------------------------------------ 2. database and SQL Server stand-in
if [ -x "$ROOT/db/start-db.sh" ]; then
  "$ROOT/db/start-db.sh" || fail "db/start-db.sh failed"
fi

# ------------------------------------------------------------------ 3. HTTP stand-ins
# builds stubs/<folder> into .run/<name>-bin when a source is newer than the build, starts it on <port> and waits for it
http_standin() {   # name folder port port-variable
  local name="$1" dir="$ROOT/stubs/$2" port="$3" var="$4" proj asm dll
  proj="$(ls "$dir"/*.csproj 2>/dev/null | head -n 1)"
  [ -n "$proj" ] || return 0
  asm="$(sed -n 's:.*<AssemblyName>\(.*\)</AssemblyName>.*:\1:p' "$proj" | head -n 1)"
  asm="${asm:-$(basename "$proj" .csproj)}"
  dll="$RUN/$name-bin/$asm.dll"
  if [ ! -f "$dll" ] || [ -n "$(find "$dir" \( -name bin -o -name obj \) -prune -o -type f -newer "$dll" -print -quit)" ]; then
    say "building stubs/$2 (log .run/$name-build.log)"
    dotnet build "$proj" -c Release -nologo -o "$RUN/$name-bin" >"$RUN/$name-build.log" 2>&1 \
      || { tail -n 20 "$RUN/$name-build.log" >&2; fail "stubs/$2 did not build"; }
    touch "$dll"
  fi
  port_open "$port" && fail "port $port is taken by another process; set $var"
  spawn "$name" "$RUN/$name.log" env "$var=$port" dotnet "$dll" --port "$port"
  for _ in $(seq 100); do port_open "$port" && break; sleep 0.2; done
  port_open "$port" || { tail -n 20 "$RUN/$name.log" >&2; fail "the $name stand-in did not start"; }
  say "$name stand-in: pid $(cat "$RUN/$name.pid"), http://127.0.0.1:$port/"
}
# the licence server that LockOper asks (web.config LicenceServiceUrl)
http_standin licence Licence "$LICENCE_PORT" LICENCE_PORT
# the WeChat-side services (system values ydgj_app_active_domain, wxd_api_domain, wx_service_domain in db/90_seed.sql)
http_standin weixin WeiXin "$WEIXIN_PORT" WEIXIN_PORT

# ------------------------------------------------------------------ 4. web site
if [ ! -f "$WEB_DLL" ]; then
  if [ "$in_solution" = 1 ]; then fail "the build made no ${WEB_DLL#$ROOT/}"; fi
  say "the web site is not built yet (007_EVMETOR is not in the solution): database and stand-ins only"
  exit 0
fi
NGINX="$(command -v nginx || echo /usr/sbin/nginx)"
FASTCGI="$(command -v fastcgi-mono-server4 || echo /usr/bin/fastcgi-mono-server4)"
[ -x "$NGINX" ] && [ -x "$FASTCGI" ] || fail "needs nginx and fastcgi-mono-server4 (apt-get install nginx-light mono-fastcgi-server4)"
for p in "$PORT" "$FASTCGI_PORT"; do
  port_open "$p" && fail "port $p is taken by another process; set PORT / FASTCGI_PORT"
done

NG="$RUN/nginx"
rm -rf "$NG" "$RUN/aspnet-tmp"
mkdir -p "$NG/logs" "$NG/tmp" "$RUN/aspnet-tmp"
cat >"$NG/nginx.conf" <<EOF
# written by start.sh on each start
worker_processes 1;
daemon off;
pid $NG/nginx.pid;
error_log $NG/logs/error.log warn;
events { worker_connections 256; }
http {
  access_log $NG/logs/access.log;
  client_body_temp_path $NG/tmp/body;
  proxy_temp_path $NG/tmp/proxy;
  fastcgi_temp_path $NG/tmp/fastcgi;
  uwsgi_temp_path $NG/tmp/uwsgi;
  scgi_temp_path $NG/tmp/scgi;
  client_max_body_size 20m;
  large_client_header_buffers 4 32k;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location = / { return 302 /Login.aspx; }
    # Mono serves these folders as plain files; IIS would refuse them
    location ~* ^/(bin|app_data|app_code|app_browsers|app_globalresources|app_localresources)(/|$) { return 404; }
    # RightModule sends operators without a grant to ~/NoRightPage.htm and ~/NORIGHTPAGE.HTM; one file serves both
    # casings (Mono on Linux matches file names by case)
    location ~* ^/norightpage\.htm\$ { default_type "text/html; charset=utf-8"; try_files /NoRightPage.htm =404; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_buffer_size 64k;
      fastcgi_buffers 16 64k;
      fastcgi_read_timeout 600s;
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
EOF

# MONO_IOMAP=all as the design asks, though Mono 6.8 no longer acts on it: a URL must match its file's case (Mono
# finds other casings of a page only once it has compiled it). TMPDIR keeps the compiled pages in .run/.
: >"$RUN/fastcgi.log"
( cd "$SITE" && spawn fastcgi "$RUN/fastcgi.log" env MONO_IOMAP=all TMPDIR="$RUN/aspnet-tmp" \
    "$FASTCGI" "/applications=/:$SITE" "/socket=tcp:127.0.0.1:$FASTCGI_PORT" )
spawn nginx "$RUN/nginx.log" "$NGINX" -p "$NG" -c "$NG/nginx.conf" -e "$NG/logs/error.log"

url="http://127.0.0.1:$PORT"
say "waiting for $url/Login.aspx (the first request compiles; up to $START_TIMEOUT s)"
deadline=$((SECONDS + START_TIMEOUT)) code=000
while [ $SECONDS -lt $deadline ]; do
  [ -n "$(running_pid fastcgi fastcgi-mono-server4)" ] || { show_logs; fail "fastcgi-mono-server4 stopped"; }
  [ -n "$(running_pid nginx nginx)" ] || { show_logs; fail "nginx stopped"; }
  code="$(http_code "$url/Login.aspx")"
  [ "$code" = 200 ] && break
  sleep 1
done
if [ "$code" != 200 ]; then
  show_logs
  if command -v curl >/dev/null; then
    echo "--- answer of /Login.aspx" >&2
    curl -s -m 60 "$url/Login.aspx" | sed 's/<[^>]*>//g' | grep -v '^[[:space:]]*$' | head -n 25 >&2
  fi
  fail "$url/Login.aspx answered $code, not 200, within $START_TIMEOUT s; the servers are still running (./start.sh stop)"
fi
say "the site answers: $url/Login.aspx"
say "pids: fastcgi-mono-server4 $(cat "$RUN/fastcgi.pid"), nginx $(cat "$RUN/nginx.pid")$([ -s "$RUN/licence.pid" ] && echo ", licence stand-in $(cat "$RUN/licence.pid")")$([ -s "$RUN/weixin.pid" ] && echo ", WeiXin stand-in $(cat "$RUN/weixin.pid")")$([ -s "$RUN/sqlserver.pid" ] && echo ", SQL Server stand-in $(cat "$RUN/sqlserver.pid")"); stop with ./start.sh stop"
