#!/usr/bin/env bash
# STAND-IN for the production SQL Server database, which can't run here: a private MariaDB
# server (Debian's mariadb-server) on 127.0.0.1 in --sql-mode=MSSQL, loaded with this folder's
# SQL files in name order. Installs mariadb-server when missing, starts the server when none of
# ours is up on DB_PORT (and stops it again afterwards), creates the databases anew, then runs
# the given command with the settings (clsvariables) in its environment.
#   usage: stubs/database/run.sh COMMAND [ARGS...]
set -euo pipefail
export PATH="$PATH:/usr/sbin:/sbin"
here="$(cd "$(dirname "$0")" && pwd)"
port="${DB_PORT:-3307}"
datadir="${DB_DATADIR:-/tmp/backend-mariadb-$port}"
db="${DB_NAME:-elrolia}"
sock="$datadir/mysqld.sock"

if ! command -v mariadbd >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq mariadb-server >/dev/null
fi

client() { mariadb --socket="$sock" -uroot "$@"; }

started=""
if ! client -e "SELECT 1" >/dev/null 2>&1; then
    rm -rf "$datadir"
    mkdir -p "$datadir"
    mariadb-install-db --user=root --datadir="$datadir" --auth-root-authentication-method=socket >/dev/null 2>&1
    mariadbd --user=root --datadir="$datadir" --socket="$sock" --pid-file="$datadir/mysqld.pid" \
        --port="$port" --bind-address=127.0.0.1 --skip-name-resolve --sql-mode=MSSQL \
        --log-error="$datadir/error.log" 2>/dev/null &
    started=$!
    trap 'kill "$started" 2>/dev/null; wait "$started" 2>/dev/null || true' EXIT
    for _ in $(seq 1 60); do
        client -e "SELECT 1" >/dev/null 2>&1 && break
        sleep 0.5
    done
fi

client -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db;
    DROP DATABASE IF EXISTS dbo; CREATE DATABASE dbo;
    CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
    GRANT ALL ON *.* TO 'backend'@'127.0.0.1';"
for file in "$here"/*.sql; do
    client --database="$db" < "$file"
done

export ProviderName="MySqlConnector"
export ConnectionString="Server=127.0.0.1;Port=$port;Database=$db;User ID=backend;Password=backend;AllowUserVariables=true"
export OtherDatabaseName="$db."
export AdAuth_Accounts="${AdAuth_Accounts:-directory.user:Directory#1}"
"$@"
