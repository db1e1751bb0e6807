#!/bin/sh
# Sample payload for SFX: prints the folder it runs in and the arguments it received, or a usage
# line and exit code 2 when it receives none.
[ $# -gt 0 ] || { echo "usage: hello.sh <arguments>" >&2; exit 2; }
echo "hello.sh running in $(pwd) with arguments: $*"
