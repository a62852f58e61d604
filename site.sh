#!/usr/bin/env bash
# The site: ./site.sh install | build | start | stop | test
# Ports: HTTP_PORT (nginx, default 8080) and FCGI_PORT (fastcgi-mono-server4, default 9000).
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
HTTP_PORT=${HTTP_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$ROOT/.run/$HTTP_PORT

install() {
  local missing=""
  for p in mono-complete mono-fastcgi-server4 nginx-light; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
  done
  if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
  fi
}

build() {
  dotnet build "$ROOT/src/Welririx.Browser.csproj" -nologo -v q
}

start() {
  install
  build
  stop 2>/dev/null || true
  mkdir -p "$RUN/tmp"
  sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$ROOT|g" -e "s|@HTTP_PORT@|$HTTP_PORT|g" -e "s|@FCGI_PORT@|$FCGI_PORT|g" \
    "$ROOT/deploy/nginx.conf" > "$RUN/nginx.conf"
  nohup fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:"$FCGI_PORT" \
    > "$RUN/fastcgi.log" 2>&1 &
  echo $! > "$RUN/fastcgi.pid"
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  for _ in $(seq 1 120); do
    if curl -sf -o /dev/null "http://127.0.0.1:$HTTP_PORT/Launcher.axd"; then
      echo "http://127.0.0.1:$HTTP_PORT/"
      return 0
    fi
    sleep 1
  done
  echo "the site did not answer; see $RUN/fastcgi.log" >&2
  return 1
}

# Returns once the processes it ended have exited, so that their ports are free again.
stop() {
  local pid
  for f in "$RUN/nginx.pid" "$RUN/fastcgi.pid"; do
    [ -f "$f" ] || continue
    pid=$(cat "$f")
    kill "$pid" 2>/dev/null || true
    for _ in $(seq 1 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 "$pid" 2>/dev/null || true
    rm -f "$f"
  done
}

test() {
  install
  dotnet build "$ROOT/tests/Welririx.Browser.Tests.csproj" -nologo -v q
  mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    "$ROOT/tests/bin/Welririx.Browser.Tests.dll" -noshadow "$@"
}

"${1:-start}" "${@:2}"
