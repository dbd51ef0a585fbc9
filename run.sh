#!/bin/bash
# 构建并启动站点: bash run.sh [端口]
# nginx 在 127.0.0.1:端口 (默认 8080) 上把请求交给 fastcgi-mono-server4 (端口+1), 代替原来的 IIS
set -e
cd "$(dirname "$0")"
PORT=${1:-8080}
SITE=$PWD/src
dotnet build src -nologo -v q
[ -f src/App_Data/teaching.db ] || sqlite3 src/App_Data/teaching.db < src/App_Data/teaching.sql
mkdir -p src/Uploads/c_outline src/Uploads/course_resource
RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN;
  fastcgi_temp_path $RUN;
  client_max_body_size 100m;
  charset utf-8;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$((PORT + 1));
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -p "$RUN" -c "$RUN/nginx.conf"
trap 'nginx -p "$RUN" -c "$RUN/nginx.conf" -s stop' EXIT
echo "http://127.0.0.1:$PORT/"
MONO_IOMAP=all fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:$((PORT + 1))
