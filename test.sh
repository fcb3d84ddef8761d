#!/usr/bin/env bash
# 在干净的检出上：安装缺少的 mono-complete 与 xvfb，构建全部项目，在 Xvfb 下运行测试，
# 最后一行为 “N passed, N failed”。
set -u
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb || exit 1
fi
dotnet build LinkArtifact.slnx -nologo -v q || exit 1
cd bin
export MONO_IOMAP=all MONO_PATH="$PWD"
timeout 1800 xvfb-run -a mono xunit.console.exe tests.dll -parallel none > ../test-output.txt 2>&1
rc=$?
cat ../test-output.txt
python3 - <<'PY'
import re
m = re.search(r'Total: (\d+), Errors: (\d+), Failed: (\d+), Skipped: (\d+)', open('../test-output.txt', encoding='utf-8', errors='replace').read())
total, errors, failed, skipped = map(int, m.groups()) if m else (0, 1, 0, 0)
print(f'{total - errors - failed - skipped} passed, {errors + failed} failed')
PY
exit $rc
