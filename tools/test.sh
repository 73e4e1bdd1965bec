#!/usr/bin/env bash
# Builds the game and runs its tests, installing what they need; the tests run under Xvfb when
# no display is set, with OpenAL Soft's null output standing in for a sound device.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v xvfb-run >/dev/null || ! command -v ffprobe >/dev/null || ! fc-list | grep -q DejaVuSans.ttf; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq xvfb xauth ffmpeg fontconfig fonts-dejavu-core libgl1-mesa-dri >/dev/null
fi
export ALSOFT_DRIVERS=null
run=()
[ -n "${DISPLAY:-}" ] || run=(xvfb-run -a -s "-screen 0 1920x1080x24")
"${run[@]}" dotnet test tests 2>&1 | tee /tmp/roleplaying-test.log
# The summary again as one plain line: N passed, N failed
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' /tmp/roleplaying-test.log
