#!/bin/sh
# The install step of the resource center's Nginx package, standing in for its Windows installer:
# "install PORT" sets the port, registers the service "nginx" (sc create) and starts it; "uninstall" undoes it.
cd "$(dirname "$0")"
case "$1" in
  install)
    [ -z "$2" ] || sed -i "s/listen 80;/listen $2;/" conf/nginx.conf conf/vhost/*.conf
    chmod +x nginx
    sc create nginx binPath= "$PWD/nginx" start= auto DisplayName= "Nginx" && sc start nginx ;;
  uninstall)
    sc stop nginx; sc delete nginx ;;
esac
