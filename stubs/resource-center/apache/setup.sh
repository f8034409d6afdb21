#!/bin/sh
# The install step of the resource center's Apache package, standing in for its Windows installer:
# "install PORT" sets the port, registers the service "Apache2.4" (sc create) and starts it; "uninstall" undoes it.
cd "$(dirname "$0")"
case "$1" in
  install)
    [ -z "$2" ] || sed -i -e "s/^Listen 80$/Listen $2/" -e "s/<VirtualHost \*:80>/<VirtualHost *:$2>/" conf/httpd.conf conf/vhost/*.conf
    chmod +x httpd
    sc create Apache2.4 binPath= "$PWD/httpd" start= auto DisplayName= "Apache2.4" && sc start Apache2.4 ;;
  uninstall)
    sc stop Apache2.4; sc delete Apache2.4 ;;
esac
