#!/bin/sh
# Stand-in for the installer engine PDM-Setup-Core.exe (an Inno-Setup-style program), embedded in
# the setup program as that resource. It takes the engine's switches, copies the payload folder
# named by PDM_SETUP_PAYLOAD into /DIR, writes one "Dest filename:" line per file to /LOG, records
# /MERGETASKS in <DIR>/setup-tasks.txt, and exits 0; it exits 1 when it cannot install.
dir= log=/dev/null tasks=
for a in "$@"; do
  case "$a" in
    /DIR=*) dir=${a#/DIR=} ;;
    /LOG=*) log=${a#/LOG=} ;;
    /MERGETASKS=*) tasks=${a#/MERGETASKS=} ;;
  esac
done
src=$PDM_SETUP_PAYLOAD
if [ -z "$dir" ] || [ ! -d "$src" ]; then
  echo "setup-engine: need /DIR= and PDM_SETUP_PAYLOAD naming a folder" >&2; exit 1
fi
: > "$log"
mkdir -p "$dir" && echo "$tasks" > "$dir/setup-tasks.txt" || exit 1
(cd "$src" && find . -type f) | while IFS= read -r f; do
  f=${f#./}
  mkdir -p "$dir/$(dirname "$f")" && cp -p "$src/$f" "$dir/$f" || exit 1
  echo "Dest filename: $dir/$f" >> "$log"
done || exit 1
# The wizard starts ui/pdm-ui.exe; a Linux build has only the apphost ui/pdm-ui beside it.
if [ -f "$dir/ui/pdm-ui" ] && [ ! -e "$dir/ui/pdm-ui.exe" ]; then
  printf '#!/bin/sh\nexec "$(dirname "$0")/pdm-ui" "$@"\n' > "$dir/ui/pdm-ui.exe" && chmod +x "$dir/ui/pdm-ui.exe" || exit 1
  echo "Dest filename: $dir/ui/pdm-ui.exe" >> "$log"
fi
exit 0
