#!/bin/bash
# site.sh start | stop | test: builds and runs the site on http://127.0.0.1:8400/ (nginx + fastcgi-mono-server4)
# and the partner verification stand-in on 127.0.0.1:8401. What it starts writes its PID to run/*.pid; stop ends those.
cd "$(dirname "$0")"
export LC_ALL=C.UTF-8
stub() {
    mono stubs/bin/Debug/net48/PartnerVerify.exe 8401 >> run/stub.log 2>&1 &
    echo $! > run/stub.pid
}
start() {
    dotnet build src -v q -nologo && dotnet build stubs -v q -nologo || exit 1
    mkdir -p run/tmp
    fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:8409 >> run/site.log 2>&1 &
    echo $! > run/fastcgi.pid
    nginx -p "$PWD" -c nginx.conf -e run/nginx-error.log &
    stub
    echo "Site: http://127.0.0.1:8400/ (log: run/site.log); partner verification stand-in: http://127.0.0.1:8401/"
}
stop() {
    for f in run/*.pid; do [ -f "$f" ] && kill "$(cat "$f")" && rm -f "$f"; done
}
case "$1" in
    start) start ;;
    stop) stop ;;
    stub) stub ;;
    test) trap stop EXIT; start; dotnet test tests -nologo ;;
    *) echo "usage: $0 start|stop|test"; exit 2 ;;
esac
