#!/usr/bin/env bash
# Starts a private MariaDB on 127.0.0.1 (if not up), creates the database and its user, and loads db/schema.sql.
# Settings (App.config files) point at: server=127.0.0.1;port=3307;uid=acv2;pwd=acv2pass;database=accesscontrol
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
D="${MARIADB_DIR:-/tmp/acv2-mariadb}"
PORT="${MARIADB_PORT:-3307}"
ROOT=(mariadb --no-defaults --protocol=socket --socket="$D/mysqld.sock" -uroot)

if ! mariadb-admin --no-defaults --socket="$D/mysqld.sock" -uroot ping >/dev/null 2>&1; then
  if [ ! -d "$D/mysql" ]; then
    mkdir -p "$D"
    mariadb-install-db --no-defaults --user=root --datadir="$D" --auth-root-authentication-method=normal >/dev/null
  fi
  nohup mariadbd --no-defaults --datadir="$D" --socket="$D/mysqld.sock" --port="$PORT" --bind-address=127.0.0.1 \
    --user=root --pid-file="$D/mysqld.pid" --max-connections=500 >"$D/mysqld.log" 2>&1 &
  for i in $(seq 1 60); do
    mariadb-admin --no-defaults --socket="$D/mysqld.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
  done
fi

"${ROOT[@]}" -e "CREATE DATABASE IF NOT EXISTS accesscontrol;
CREATE USER IF NOT EXISTS 'acv2'@'127.0.0.1' IDENTIFIED BY 'acv2pass';
CREATE USER IF NOT EXISTS 'acv2'@'localhost' IDENTIFIED BY 'acv2pass';
GRANT ALL ON accesscontrol.* TO 'acv2'@'127.0.0.1';
GRANT ALL ON accesscontrol.* TO 'acv2'@'localhost';"
"${ROOT[@]}" accesscontrol < "$HERE/schema.sql"
echo "MariaDB up on 127.0.0.1:$PORT (database accesscontrol)"
