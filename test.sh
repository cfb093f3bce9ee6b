#!/bin/bash
# Builds every part, starts the server on a fresh copy of the database, runs the tests, stops the server.
cd "$(dirname "$0")"
dotnet build UserGroupAttendance.slnx || exit 1
rm -f UserGroupAttendanceServer/App_Data/UGAttendance.db
bash UserGroupAttendanceServer/start.sh &
server=$!
trap 'kill $server; wait $server' EXIT
for i in $(seq 60); do
  curl -sf http://localhost:48939/api/meetings >/dev/null && break
  sleep 1
done
dotnet test UserGroupAttendance.slnx --no-build
