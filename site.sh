#!/bin/bash
# site.sh start | stop | test: builds and runs the site on http://127.0.0.1:8400/ (nginx + fastcgi-mono-server4).
# What it starts writes its PID to run/*.pid; stop ends those. The site's log is run/site.log.
cd "$(dirname "$0")"
start() {
    dotnet build src -v q -nologo || exit 1
    mkdir -p run/tmp
    fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:8409 >> run/site.log 2>&1 &
    echo $! > run/fastcgi.pid
    nginx -p "$PWD" -c nginx.conf -e run/nginx-error.log &
    echo "Site: http://127.0.0.1:8400/ (log: run/site.log)"
}
stop() {
    for f in run/*.pid; do [ -f "$f" ] && kill "$(cat "$f")" && rm -f "$f"; done
}
case "$1" in
    start) start ;;
    stop) stop ;;
    test) trap stop EXIT; start; dotnet test tests -nologo ;;
    *) echo "usage: $0 start|stop|test"; exit 2 ;;
esac
