#!/bin/sh
# Stand-in TLS front end for the stand-in node's search server (the node serves plain HTTP).
# Makes a self-signed leaf certificate for localhost, trusts it for the current user with Mono's
# cert-sync, writes the client certificate stubs/https/client.cer for the search engine to send,
# and, given two ports, listens for TLS on the first and forwards to the node's HTTP port.
#   stubs/https.sh                             set up only
#   stubs/https.sh <tls port> <node http port>  set up, then forward until stopped
set -e
dir="$(cd "$(dirname "$0")" && pwd)/https"
mkdir -p "$dir"
if [ ! -f "$dir/client.cer" ]; then
	# A subject of its own: Mono's store files certificates by subject, so another checkout's
	# certificate for localhost would take the same place.
	openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/O=stand-in node $(date +%s%N)/CN=localhost" \
		-addext "basicConstraints=critical,CA:FALSE" -addext "extendedKeyUsage=serverAuth" \
		-addext "subjectAltName=DNS:localhost" -keyout "$dir/server.key" -out "$dir/server.pem" 2>/dev/null
	openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=client \
		-keyout "$dir/client.key" -outform DER -out "$dir/client.cer" 2>/dev/null
fi
cert-sync --quiet --user "$dir/server.pem"
[ $# -eq 2 ] || exit 0
exec socat "OPENSSL-LISTEN:$1,reuseaddr,fork,cert=$dir/server.pem,key=$dir/server.key,verify=0" "TCP:localhost:$2"
