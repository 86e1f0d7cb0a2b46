#!/bin/bash
# Builds, starts, stops and tests the site on Debian:
#   ./run.sh start   the site at http://127.0.0.1:8080/ with PostgreSQL, fastcgi-mono-server4 and nginx
#   ./run.sh stop    stops the site
#   ./run.sh test    installs what is missing, builds, starts PostgreSQL on a fresh database and the site,
#                    runs the tests and stops what it started
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=/tmp/ead_proj1a
DB=ead_proj1a
PACKAGES="mono-complete mono-fastcgi-server4 libmono-microsoft-web-infrastructure1.0-cil nginx-light postgresql"
mkdir -p $RUN

install() {
    dpkg -s $PACKAGES > /dev/null 2>&1 && return
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES
}

sql() {
    runuser -u postgres -- psql -qtAX -c "$1"
}

database() {
    if ! pg_ctlcluster 15 main status > /dev/null; then
        pg_ctlcluster 15 main start
        touch $RUN/postgres-started
    fi
    [ "$1" = fresh ] && sql "DROP DATABASE IF EXISTS $DB"
    [ -n "$(sql "SELECT 1 FROM pg_roles WHERE rolname = '$DB'")" ] || sql "CREATE ROLE $DB LOGIN PASSWORD '$DB'"
    if [ -z "$(sql "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ]; then
        sql "CREATE DATABASE $DB OWNER $DB"
        PGPASSWORD=$DB psql -q -h 127.0.0.1 -U $DB -d $DB -f src/App_Data/schema.sql
    fi
}

start() {
    dotnet build src -nologo -v q -p:NoWarn=NU1603
    database "$1"
    mkdir -p src/Songs src/SongsImages src/userProfilePics
    nohup fastcgi-mono-server4 /applications=/:$ROOT/src /socket=tcp:127.0.0.1:9000 > $RUN/fastcgi.log 2>&1 &
    echo $! > $RUN/fastcgi.pid
    cat > $RUN/nginx.conf <<CONF
user www-data;
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
    access_log off;
    client_max_body_size 100m;
    server {
        listen 127.0.0.1:8080;
        root $ROOT/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    nginx -c $RUN/nginx.conf
    for i in $(seq 120); do
        curl -sf -o /dev/null http://127.0.0.1:8080/ && echo "The site answers at http://127.0.0.1:8080/" && return
        sleep 1
    done
    echo "The site did not start; see $RUN/fastcgi.log" && exit 1
}

stop() {
    [ -f $RUN/nginx.pid ] && nginx -c $RUN/nginx.conf -s stop || true
    [ -f $RUN/fastcgi.pid ] && kill $(cat $RUN/fastcgi.pid) 2> /dev/null || true
    rm -f $RUN/fastcgi.pid
    [ -f $RUN/postgres-started ] && pg_ctlcluster 15 main stop && rm $RUN/postgres-started || true
}

case "$1" in
    start) install; start ;;
    stop) stop ;;
    test) install; trap stop EXIT; start fresh; dotnet test tests -nologo ;;
    *) echo "usage: $0 start|stop|test" && exit 2 ;;
esac
