#!/bin/bash
# Starts the local PostgreSQL 15 and creates the program's role and database (the ones App.config names) when
# they are missing, loading db/schema.sql (PostGIS enabled) and the dictionary rows of db/data.sql.
#   bash db/create.sh [DBNAME]     (default: talvavo; "--fresh" as 2nd argument drops it first)
# The database talvavo_template is made the same way; the tests copy it for each test class.
set -e
cd "$(dirname "$0")"
DB=${1:-talvavo}
ROLE=talvavo
PASS=talvavo
psu() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
if ! pg_lsclusters -h | grep -q "^15 *main .*online"; then
  pg_lsclusters -h | grep -q "^15 *main" || pg_createcluster 15 main >/dev/null
  pg_ctlcluster 15 main start
fi
for i in $(seq 1 30); do su postgres -c "psql -qtAc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname='$ROLE'\"" | grep -q 1 ||
  psu "-c \"CREATE ROLE $ROLE LOGIN SUPERUSER PASSWORD '$PASS'\""
make_db() {
  local name=$1
  if [ "$2" = "--fresh" ]; then psu "-c 'DROP DATABASE IF EXISTS $name'"; fi
  if ! su postgres -c "psql -qtAc \"select 1 from pg_database where datname='$name'\"" | grep -q 1; then
    psu "-c 'CREATE DATABASE $name OWNER $ROLE'"
    PGPASSWORD=$PASS psql -v ON_ERROR_STOP=1 -q -h localhost -U $ROLE -d $name -c 'CREATE EXTENSION IF NOT EXISTS postgis' \
      -f schema.sql -f data.sql >/dev/null
  fi
}
make_db talvavo_template --fresh
make_db "$DB" "$2"
echo "database $DB ready"
