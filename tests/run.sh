#!/usr/bin/env bash
# Builds the solution, then runs each test assembly under Mono with xunit's console runner.
# Ends with the line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
if ! dotnet build DiskSpaceSaver.sln -nologo -v q; then
    echo "0 passed, 1 failed"
    exit 1
fi
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0
failed=0
for tests in tests/*/bin/Debug/net48/*.Tests.dll; do
    # -noshadow keeps the native stand-in and the dllmap beside the tested assembly.
    output=$(mono "$runner" "$tests" -noshadow 2>&1)
    echo "$output"
    summary=$(echo "$output" | grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*' | tail -1)
    if [ -z "$summary" ]; then
        failed=$((failed + 1))
        continue
    fi
    read -r total errors fails <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
    passed=$((passed + total - fails))
    failed=$((failed + fails + errors))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
