#!/usr/bin/env bash
# Installs what the loader and its tests need (Mono, PostgreSQL) where it is missing, starts the
# database cluster and creates the role and database that src/App.config names. Safe to rerun.
set -euo pipefail
packages=()
for package in mono-devel postgresql; do
  dpkg -s "$package" >/dev/null 2>&1 || packages+=("$package")
done
if [ ${#packages[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${packages[@]}" >/dev/null
fi
if [ -z "$(pg_lsclusters -h)" ]; then
  pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main
fi
pg_lsclusters -h | while read -r version name port status rest; do
  [ "$status" = online ] || pg_ctlcluster "$version" "$name" start
done
sql() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtAc \"$1\""; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'mcloader'")" = 1 ] || sql "CREATE ROLE mcloader LOGIN PASSWORD 'mcloader'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'managementconsole'")" = 1 ] || sql "CREATE DATABASE managementconsole OWNER mcloader"
