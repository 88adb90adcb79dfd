#!/usr/bin/env bash
# Stand-in for the SQL Server the program was written for: installs and starts PostgreSQL on
# 127.0.0.1 and creates the CRM database, the invoice database and its yearly archive databases
# (2020 up to this year) from src/Database/. Safe to run twice: what exists is left as it is.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
schema="$here/../../src/Database"

if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql
fi
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main
pg_ctlcluster "$ver" main start 2>/dev/null || true
until su postgres -c "pg_isready -q -h 127.0.0.1"; do sleep 1; done

sql() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }

# create_database NAME PASSWORD SCHEMA: a role and a database of the same name, owning the schema.
create_database() {
    if [ -z "$(sql "-c \"SELECT 1 FROM pg_roles WHERE rolname='$1'\"")" ]; then
        sql "-c \"CREATE ROLE $1 LOGIN PASSWORD '$2'\""
    fi
    if [ -z "$(sql "-c \"SELECT 1 FROM pg_database WHERE datname='$1'\"")" ]; then
        sql "-c \"CREATE DATABASE $1 OWNER $1\""
        PGPASSWORD="$2" psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U "$1" -d "$1" -f "$3"
    fi
}

create_database crm crm "$schema/CRM.sql"
create_database invoices invoices "$schema/Invoices.sql"
for year in $(seq 2020 "$(date +%Y)"); do
    create_database "invoices$year" invoices "$schema/Invoices.sql"
done
