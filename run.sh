#!/usr/bin/env bash
# Starts Qualemex here, built by the README's command: on $DISPLAY, or else on a new virtual
# display :99 (Xvfb) with a system tray (trayer). Puts the shipped settings file into the
# program's data folder (Mono: /usr/share/Qualemex) when that has none. Arguments go to the
# program (-showPref).
set -e
here=$(cd "$(dirname "$0")" && pwd)
data=/usr/share/Qualemex
mkdir -p "$data"
[ -f "$data/app_settings.properties" ] || cp "$here/Qualemex/src/app_settings.properties" "$data/"
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x800x24 >/dev/null 2>&1 & sleep 1; }
fi
pgrep -x trayer >/dev/null || { trayer --edge bottom --align right --widthtype request >/dev/null 2>&1 & }
cd "$here/Qualemex/src/bin/Debug/net48"
MONO_IOMAP=all exec mono Qualemex.exe "$@"
