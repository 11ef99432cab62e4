#!/bin/sh
# Stand-in for the update server: serves www/ as static files on http://127.0.0.1:8000/, so the
# update check finds its version list at http://127.0.0.1:8000/EMB8000_6/Version (the unstable
# channel at EMB8000_6/unstable/Unstable) and downloads the files listed there from EMB8000_6/files/.
# Point the program's UpdateServer setting at http://127.0.0.1:8000/EMB8000_6/ . Stop it with Ctrl+C.
cd "$(dirname "$0")/www" && exec python3 -m http.server 8000 --bind 127.0.0.1
