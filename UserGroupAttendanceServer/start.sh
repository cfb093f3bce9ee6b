#!/bin/bash
# Starts the site on http://localhost:48939 (build it first): ASP.NET under fastcgi-mono-server4,
# behind nginx. Makes the database from App_Data/UGAttendance.sql when it is missing; stops both on exit.
cd "$(dirname "$0")"
[ -f App_Data/UGAttendance.db ] || sqlite3 App_Data/UGAttendance.db < App_Data/UGAttendance.sql || exit 1
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 &
fastcgi=$!
nginx -e stderr -c "$PWD/nginx.conf" &
nginx=$!
trap 'kill $fastcgi $nginx 2>/dev/null; wait' EXIT
trap exit INT TERM
wait
