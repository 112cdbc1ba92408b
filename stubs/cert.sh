#!/usr/bin/env bash
# Stand-in for the certificate bound to port 8998 on Windows: makes a self-signed certificate and
# key where Mono's HttpListener looks for them, so https://127.0.0.1:8998 serves over TLS.
set -e
dir="$HOME/.config/.mono/httplistener"
[ -f "$dir/8998.cer" ] && [ -f "$dir/8998.pvk" ] && exit 0
mkdir -p "$dir"
tmp=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$tmp/k.pem" -out "$tmp/c.pem" -days 3650 -subj "/CN=127.0.0.1" 2>/dev/null
openssl x509 -in "$tmp/c.pem" -outform DER -out "$dir/8998.cer"
openssl rsa -in "$tmp/k.pem" -outform PVK -pvk-none -out "$dir/8998.pvk" 2>/dev/null
rm -rf "$tmp"
