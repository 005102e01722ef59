#!/usr/bin/env bash
# Starts the web service on http://127.0.0.1:$PORT (default 8080): fastcgi-mono-server4 serves the
# site folder WebService/ on 127.0.0.1:$FASTCGI_PORT (default 9000) behind nginx, both in the
# foreground until Ctrl+C. Build first: dotnet build WebService.slnx
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-9000}"
SITE="$PWD/WebService"
RUN="$(mktemp -d)"

cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
trap 'kill $! 2>/dev/null; rm -rf "$RUN"' EXIT
echo "Serving $SITE on http://127.0.0.1:$PORT"
nginx -c "$RUN/nginx.conf"
