#!/usr/bin/env bash
# Builds libtcc as a shared library from Debian's tcc source package and leaves it as
# libtcc/libtcc.dll, the name that the wrappers import. The tcc package supplies the run-time
# files (libtcc1.a, include/) that --tccdir points at. Needs root for apt-get; safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
if [ -f libtcc/libtcc.dll ] && dpkg -s tcc >/dev/null 2>&1; then exit 0; fi
export DEBIAN_FRONTEND=noninteractive
sed 's/^Types: deb$/Types: deb-src/' /etc/apt/sources.list.d/debian.sources > /etc/apt/sources.list.d/debian-src.sources
apt-get update -qq
apt-get install -y -qq tcc dpkg-dev gcc make >/dev/null
rm -rf libtcc && mkdir libtcc && cd libtcc
apt-get source -qq tcc
cd tcc-*/
M=$(gcc -print-multiarch)
./configure --disable-static --triplet="$M" --tccdir="/usr/lib/$M/tcc" >/dev/null
make libtcc.so >/dev/null
cp libtcc.so ../libtcc.dll
