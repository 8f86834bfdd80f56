#!/usr/bin/env bash
# Builds what is missing, creates the database when it is missing, and serves the site on 127.0.0.1:PORT
# (fastcgi-mono-server4 on PORT+1, behind nginx) until stopped.
set -e
port=${1:?usage: ./start.sh PORT}
root=$(cd "$(dirname "$0")" && pwd)
web=$root/src/Web
[ -f "$web/Bin/TuanStu.Stubs.dll" ] || dotnet build "$root/stubs" -v q -nologo
[ -f "$web/App_Data/TuanStu.db" ] || cat "$web/App_Data/TuanStu.sql" "$root/stubs/Users.sql" | sqlite3 "$web/App_Data/TuanStu.db"
prefix=$(mktemp -d)
cat > "$prefix/nginx.conf" <<CONF
daemon off;
pid $prefix/nginx.pid;
error_log $prefix/error.log;
events {}
http {
  client_body_temp_path $prefix;
  client_max_body_size 4m;
  server {
    listen 127.0.0.1:$port;
    location / {
      fastcgi_pass 127.0.0.1:$((port + 1));
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$((port + 1)) &
echo "serving http://127.0.0.1:$port/Manage/Default.aspx"
exec nginx -p "$prefix" -c "$prefix/nginx.conf"
