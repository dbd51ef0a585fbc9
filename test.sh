#!/bin/bash
# 安装 Debian 依赖, 用 run.sh 启动站点, 运行 tests/ 下的测试, 再停止站点
set -e
cd "$(dirname "$0")"
apt-get update -qq
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil sqlite3 curl >/dev/null
PORT=${PORT:-18080}
setsid bash run.sh $PORT > site.log 2>&1 &
trap "kill -- -$! 2>/dev/null; sleep 2" EXIT
for i in $(seq 120); do curl -s -o /dev/null 127.0.0.1:$PORT/Admin/Course && break; sleep 1; done
SITE_URL=http://127.0.0.1:$PORT SITE_ROOT=$PWD/src dotnet test tests
