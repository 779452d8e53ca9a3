#!/usr/bin/env bash
# Builds the site and starts it at http://localhost:8080/Quiz.aspx with its SQL Server and SMTP stand-ins.
set -e
cd "$(dirname "$0")"
mkdir -p .run
for pid in $(cat .run/pids 2>/dev/null); do kill "$pid" 2>/dev/null || true; done
[ -f .run/nginx.pid ] && kill "$(cat .run/nginx.pid)" 2>/dev/null || true
rm -f .run/pids
sleep 1
dotnet build src/WED_230708/WED.csproj -nologo -v q
/usr/bin/python3 stubs/sqlserver.py src/WED_230708/App_Data/WED.sql 1433 > .run/sqlserver.log 2>&1 &
echo $! >> .run/pids
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox .run/mail > .run/smtp.log 2>&1 &
echo $! >> .run/pids
fastcgi-mono-server4 /applications=/:"$PWD/src/WED_230708" /socket=tcp:127.0.0.1:9000 > .run/mono.log 2>&1 &
echo $! >> .run/pids
nginx -p "$PWD" -c nginx.conf
for i in $(seq 120); do
    if curl -sf -o /dev/null http://localhost:8080/Quiz.aspx; then
        echo "WED is at http://localhost:8080/Quiz.aspx"
        exit 0
    fi
    sleep 1
done
echo "the site did not answer; see .run/*.log" >&2
exit 1
