#!/usr/bin/env bash
# Start of the portal on this machine, as root: nginx (HTTP on 127.0.0.1) in front of
# fastcgi-mono-server4 serving this folder.
#   bash web/run.sh [start]   builds, prepares the stand-in database with the demo data, starts both servers
#   bash web/run.sh servir    only (re)starts both servers (the tests use it)
#   bash web/run.sh stop      stops both servers by their PIDs and waits until they have exited
# Ports: DALRAZO_PUERTO (HTTP, 8080) and DALRAZO_PUERTO_FCGI (FastCGI, 9001).
set -euo pipefail
v_web=$(cd "$(dirname "$0")" && pwd)
v_ejecucion="$v_web/.ejecucion/${DALRAZO_PUERTO:-8080}"
v_puerto=${DALRAZO_PUERTO:-8080}
v_puerto_fcgi=${DALRAZO_PUERTO_FCGI:-9001}

parar() {
    for v_pid in "$v_ejecucion"/nginx.pid "$v_ejecucion"/fastcgi.pid; do
        if [ -f "$v_pid" ]; then
            v_proceso=$(cat "$v_pid")
            kill "$v_proceso" 2>/dev/null || true
            rm -f "$v_pid"
            # Espera (30 s como mucho) a que termine, para que su puerto quede libre.
            for v_intento in $(seq 1 300); do
                kill -0 "$v_proceso" 2>/dev/null || break
                sleep 0.1
            done
        fi
    done
}

servir() {
    parar
    mkdir -p "$v_ejecucion/tmp"
    cat > "$v_ejecucion/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $v_ejecucion/nginx.pid;
error_log $v_ejecucion/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $v_ejecucion/nginx-access.log;
    client_body_temp_path $v_ejecucion/tmp;
    fastcgi_temp_path $v_ejecucion/tmp;
    server {
        listen 127.0.0.1:$v_puerto;
        root $v_web;
        location / {
            fastcgi_pass 127.0.0.1:$v_puerto_fcgi;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    fastcgi-mono-server4 /applications=/:"$v_web" /socket=tcp:127.0.0.1:"$v_puerto_fcgi" > "$v_ejecucion/fastcgi.log" 2>&1 &
    echo $! > "$v_ejecucion/fastcgi.pid"
    nginx -c "$v_ejecucion/nginx.conf" -p "$v_ejecucion"
    for v_intento in $(seq 1 120); do
        if curl -s -o /dev/null -f "http://127.0.0.1:$v_puerto/Expirado.aspx"; then
            echo "Portal en http://127.0.0.1:$v_puerto/ (para pararlo: bash web/run.sh stop)"
            return 0
        fi
        sleep 1
    done
    echo "El portal no responde; ver $v_ejecucion/fastcgi.log" >&2
    return 1
}

case "${1:-start}" in
    start)
        dotnet build "$v_web/Dalrazo.csproj" -nologo -v q
        bash "$v_web/../stubs/oracle-db/crear.sh"
        servir
        ;;
    servir)
        servir
        ;;
    stop)
        parar
        ;;
    *)
        echo "uso: bash web/run.sh [start|servir|stop]" >&2
        exit 2
        ;;
esac
