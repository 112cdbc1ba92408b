#!/usr/bin/env bash
# Stand-in for the certificate bound to port 8998 on Windows: makes a self-signed certificate and
# key where Mono's HttpListener looks for them, so https://127.0.0.1:8998 serves over TLS.
# Mono refuses a key with a number shorter than its full width (256 bytes for the private exponent,
# 128 for the primes, exponents and coefficient): such a key, new or left by an earlier run, is
# made again.
set -e
dir="$HOME/.config/.mono/httplistener"
full() {
  openssl rsa -inform PVK -pvk-none -in "$1" -traditional -outform DER 2>/dev/null | openssl asn1parse -inform DER 2>/dev/null |
    awk '/INTEGER/ { n++; sub(/.* l= */, ""); if (n >= 4 && $1 < (n == 4 ? 256 : 128)) short = 1 } END { exit short || n < 9 }'
}
[ -f "$dir/8998.cer" ] && [ -f "$dir/8998.pvk" ] && full "$dir/8998.pvk" && exit 0
mkdir -p "$dir"
tmp=$(mktemp -d)
until [ -f "$tmp/k.pvk" ] && full "$tmp/k.pvk"; do
  openssl req -x509 -newkey rsa:2048 -nodes -keyout "$tmp/k.pem" -out "$tmp/c.pem" -days 3650 -subj "/CN=127.0.0.1" 2>/dev/null
  openssl rsa -in "$tmp/k.pem" -outform PVK -pvk-none -out "$tmp/k.pvk" 2>/dev/null
done
openssl x509 -in "$tmp/c.pem" -outform DER -out "$dir/8998.cer"
mv "$tmp/k.pvk" "$dir/8998.pvk"
rm -rf "$tmp"
