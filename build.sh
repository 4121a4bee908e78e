#!/usr/bin/env bash
# Installs what this machine lacks (Debian's Mono, a 32-bit Mono runtime, a 32-bit C compiler), builds the
# program, its native stand-in library and its tests, then:
#   ./build.sh test [xunit.console options]   runs the tests under the 32-bit Mono
#   ./build.sh start [args]                   runs the program under the 32-bit Mono
#   ./build.sh snpp-server PORT PIN...        runs the stand-in SNPP server (stubs/) that the start sends to
#   ./build.sh build                          builds only
set -euo pipefail
cd "$(dirname "$0")"
case "$(dpkg --print-architecture)" in
  amd64) arch32=i386; cc32="gcc -m32"; ccpkg=gcc-multilib ;;
  arm64) arch32=armhf; cc32=arm-linux-gnueabihf-gcc; ccpkg=gcc-arm-linux-gnueabihf ;;
  *) echo "unsupported architecture" >&2; exit 1 ;;
esac
mono32=/opt/mono32/usr/bin/mono-sgen

install_missing() {
  [ -x "$mono32" ] && [ -f /opt/mono32/config ] \
    && dpkg -s mono-devel "$ccpkg" "libc6:$arch32" "zlib1g:$arch32" >/dev/null 2>&1 && return 0
  export DEBIAN_FRONTEND=noninteractive
  dpkg --add-architecture "$arch32"
  apt-get update -qq
  apt-get install -y -qq mono-devel "$ccpkg" "libc6:$arch32" "zlib1g:$arch32" "libgcc-s1:$arch32" "libgssapi-krb5-2:$arch32" >/dev/null
  local debs; debs=$(mktemp -d)
  (cd "$debs" && apt-get download -qq "mono-runtime-sgen:$arch32" "mono-runtime-common:$arch32" 2>/dev/null \
    && for f in *.deb; do dpkg-deb -x "$f" /opt/mono32; done)
  sed 's#\$mono_libdir#/opt/mono32/usr/lib#g' /etc/mono/config > /opt/mono32/config
}

run32() { MONO_CONFIG=/opt/mono32/config MONO_IOMAP=all MONO_EVENTLOG_TYPE="${MONO_EVENTLOG_TYPE:-local:$PWD/events}" "$mono32" "$@"; }

install_missing
command=${1:-test}; shift || true
case "$command" in
  build) dotnet build -v q -nologo PageMaster.csproj -p:NativeCompiler="$cc32" ;;
  test)
    dotnet build -v q -nologo tests/PageMaster.Tests.csproj -p:NativeCompiler="$cc32"
    run32 "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
      tests/bin/Debug/net48/PageMaster.Tests.dll -noshadow -parallel none "$@" ;;
  start)
    dotnet build -v q -nologo PageMaster.csproj -p:NativeCompiler="$cc32" >&2
    run32 bin/Debug/net48/PageMaster.exe "$@" ;;
  snpp-server)
    dotnet build -v q -nologo stubs/SnppServer.csproj >&2
    run32 stubs/bin/Debug/net48/SnppServer.exe "$@" ;;
  *) echo "usage: ./build.sh [build|test|start|snpp-server] ..." >&2; exit 2 ;;
esac
