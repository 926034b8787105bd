#!/bin/sh
# Stand-in for the program's update server: serves this folder as http://updates.example/
# (needs the line "127.0.0.1 updates.example" in /etc/hosts; port 80 needs root).
exec python3 -m http.server 80 --bind 127.0.0.1 --directory "$(dirname "$0")"
