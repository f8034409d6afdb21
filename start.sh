#!/bin/bash
# Starts the panel: ./start.sh           build if needed, then MariaDB, the two web parts and nginx
#                   ./start.sh desktop   the desktop console (IPPolicy) under Xvfb
#                   ./start.sh test      start, then build and run the tests
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/runtime"
PORT=${KNIGHT_PORT:-52188}  # another port only for a second checkout on the same machine
export PATH="$ROOT/stubs/bin:$PATH" MONO_IOMAP=all
# the vendor's servers are reached through the local stand-in host (not used by the build)
PROXY=(env http_proxy="http://127.0.0.1:$PORT" no_proxy="127.0.0.1,localhost")
WEB="$ROOT/003_CysafenKnightKnightWeb/src"
INNER="$ROOT/001_CysafenKnightInnerService/src"
# the vendor's stand-in hosts: one application per host name (nginx's default server passes the Host on)
VENDOR="download.example:/:$ROOT/stubs/download.example"
MAIN4="$ROOT/002_CysafenKnightMain4/bin/Debug/net48/Cysafen.Knight.Main4.exe"

build() {
  local stamp="$RUN/.built"
  if [ ! -f "$stamp" ] || [ -n "$(find "$ROOT" -path "$RUN" -prune -o -path "$ROOT/tests" -prune -o \
       \( -name '*.cs' -o -name '*.csproj' -o -name '*.resx' -o -name App.config \) -newer "$stamp" -print -quit)" ]; then
    dotnet build "$ROOT/Knight.sln" -nologo -v q
    touch "$stamp"
  fi
}

# the untracked runtime folder, made from the shipped defaults on first start
mkdir -p "$RUN"
[ -d "$RUN/config" ] || cp -r "$ROOT/defaults/config" "$RUN/config"
mkdir -p "$WEB/temp"  # the upload folder of the database pages (uploadify.aspx, MysqlCreate's 附加)
# the stand-in host's remote desktop settings (Windows' defaults: off, port 3389), in Mono's registry
TS="/etc/mono/registry/LocalMachine/system/currentcontrolset/control/terminal server"
if [ ! -f "$TS/values.xml" ]; then
  mkdir -p "$TS/winstations/rdp-tcp"
  printf '<values>\n<value name="fDenyTSConnections" type="int">1</value>\n</values>\n' > "$TS/values.xml"
  printf '<values>\n<value name="PortNumber" type="int">3389</value>\n</values>\n' > "$TS/winstations/rdp-tcp/values.xml"
fi
"$ROOT/stubs/iis/seed.sh" "$RUN"  # the IIS stand-in: registry values and applicationHost.config
build

case "$1" in
  desktop)
    exec "${PROXY[@]}" xvfb-run -a mono "$MAIN4" ;;
esac

# stop what an earlier start left running
for p in "$RUN"/*.pid; do
  [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true
  rm -f "$p"
done
sleep 1

# the resource center's packages (stubs/resource-center/<id>), served by the files.example stand-in
mkdir -p "$RUN/packages"
for d in "$ROOT"/stubs/resource-center/*/; do
  n="$(basename "$d")"; rm -f "$RUN/packages/$n.zip"; (cd "$d" && zip -qr "$RUN/packages/$n.zip" .)
done
# MariaDB as Windows' service "MySQL" (through the sc stand-in): its data folder and my.ini on first start
MY="$RUN/mysql"
if [ ! -d "$MY" ]; then
  mkdir -p "$MY"
  printf '%s\n' '[mysqld]' port=3306 bind-address=127.0.0.1 "datadir=$MY/data" "socket=$MY/mysql.sock" \
    "pid-file=$MY/mysql.pid" "log-error=$MY/error.log" user=root character-set-server=utf8mb4 \
    old-mode=UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS > "$MY/my.ini"  # the old-mode lets MySql.Data 6.9 connect
  mariadb-install-db --defaults-file="$MY/my.ini" --skip-test-db >"$MY/install.log" 2>&1
  NEWDB=1
fi
sc query MySQL | grep -q RUNNING || sc start MySQL >/dev/null
for i in $(seq 1 60); do mariadb-admin --socket="$MY/mysql.sock" ping >/dev/null 2>&1 && break; sleep 0.5; done
# root's password at install (README); the panel's MysqlConfig page saves the connection
[ -z "$NEWDB" ] || mariadb --socket="$MY/mysql.sock" -e "SET PASSWORD FOR root@localhost = PASSWORD('knight')"

mkdir -p "$RUN/nginx/logs"
cat > "$RUN/nginx/nginx.conf" <<CONF
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx/logs/error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx/logs/access.log;
  client_max_body_size 100m;
  server {
    listen 127.0.0.1:$PORT default_server;
    server_name 127.0.0.1 localhost;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 600;
      fastcgi_pass unix:$RUN/fastcgi.sock;
    }
  }
  server {  # the vendor's resource center: its soft list and packages, served slowly
    listen 127.0.0.1:$PORT;
    server_name files.example;
    root $ROOT/stubs/files.example;
    location = /SoftList.aspx { types { } default_type text/xml; }
    location /packages/ { alias $RUN/packages/; limit_rate 512; }
  }
}
CONF
rm -f "$RUN/fastcgi.sock"
nohup "${PROXY[@]}" fastcgi-mono-server4 --applications="/:$WEB,/InnerService:$INNER,$VENDOR" --socket=unix --filename="$RUN/fastcgi.sock" \
  --logfile="$RUN/fastcgi.log" --loglevels=Standard >"$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
for i in $(seq 1 60); do [ -S "$RUN/fastcgi.sock" ] && break; sleep 0.5; done
nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx"

# the first request compiles the pages: wait until the panel answers
for i in $(seq 1 120); do
  curl -s -o /dev/null "http://127.0.0.1:$PORT/Login.aspx" && break
  sleep 1
done
echo "Panel:   http://127.0.0.1:$PORT/Login.aspx"
echo "Account: admin / knight"

case "$1" in
  test)
    dotnet build "$ROOT/tests/Knight.Tests.csproj" -nologo -v q
    XUNIT="$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472)"
    cd "$ROOT/tests/bin"
    set +e
    timeout 2400 "${PROXY[@]}" xvfb-run -a mono "$XUNIT/xunit.console.exe" Knight.Tests.dll -parallel none -xml "$RUN/tests.xml"
    rc=$?
    # the plain tally, from the runner's own report
    python3 -c 'import sys,xml.etree.ElementTree as E; a=E.parse(sys.argv[1]).getroot().find("assembly"); print("%s passed, %s failed, %s skipped" % (a.get("passed"), int(a.get("failed"))+int(a.get("errors")), a.get("skipped")))' "$RUN/tests.xml" || rc=1
    exit $rc ;;
esac
