#!/usr/bin/env bash
# Builds installationcerti and runs it under mono as a user does: one test a job.
set -u
cd "$(dirname "$0")/.."
dotnet build -c Release -nologo -v q || exit 1
exe=bin/Release/net48/installationcerti.exe
# Mono's machine AuthRoot store: .mono/certs/AuthRoot under CommonApplicationData, /usr/share on Linux.
store=/usr/share/.mono/certs/AuthRoot
tmp=$(mktemp -d)
cert=$tmp/test.cer
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$tmp/key.pem" -outform DER -out "$cert" -days 1 -subj /CN=installationcerti-test 2>/dev/null

in_store() {
    for f in "$store"/*; do
        cmp -s "$f" "$cert" && return 0
    done
    return 1
}
# Leave no certificate of ours in the store, whatever failed.
trap 'for f in "$store"/*; do cmp -s "$f" "$cert" && rm -f "$f"; done; rm -rf "$tmp"' EXIT

passed=0 failed=0
result() {
    if [ "$2" = 0 ]; then passed=$((passed + 1)); echo "ok   $1"; else failed=$((failed + 1)); echo "FAIL $1"; fi
}

mono "$exe" -c "$cert" -m 1 && in_store
result "install adds the certificate to AuthRoot" $?

mono "$exe" -c "$cert" -m 2 && ! in_store
result "uninstall removes the certificate from AuthRoot" $?

out=$(mono "$exe" -c "$cert"); rc=$?
[ $rc = 255 ] && [[ $out == *"example: installationcerti.exe -c "* ]]
result "a wrong argument count prints the usage and exits 255" $?

before=$(ls "$store" 2>/dev/null)
out=$(mono "$exe" -c "$cert" -m 3); rc=$?
[ $rc != 0 ] && [[ $out == error:Invalid\ selection* ]] && [ "$(ls "$store" 2>/dev/null)" = "$before" ]
result "an unknown mode prints the error, exits non-zero and changes nothing" $?

ok=0
for bad in "$tmp/missing.cer" "$tmp/key.pem"; do
    out=$(mono "$exe" -c "$bad" -m 1 2>&1); rc=$?
    [ $rc = 255 ] && [[ $out == error:* ]] || ok=1
done
result "a missing or undecodable certificate file prints an error and exits 255" $ok

echo "$passed passed, $failed failed"
[ $failed = 0 ]
