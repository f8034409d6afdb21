#!/bin/sh
# The install step of the resource center's Serv-U package, standing in for its Windows installer:
# registers the service "Serv-U" (sc create) and starts it; "uninstall" undoes it.
cd "$(dirname "$0")"
case "$1" in
  install)
    sc create Serv-U binPath= "$PWD/ServUDaemon.exe" start= auto DisplayName= "Serv-U FTP Server" && sc start Serv-U ;;
  uninstall)
    sc stop Serv-U; sc delete Serv-U ;;
esac
