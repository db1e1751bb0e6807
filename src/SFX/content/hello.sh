#!/bin/sh
# Sample payload for SFX: prints the folder it runs in, the number of arguments it received and
# the arguments, or a usage line and exit code 2 when it receives none.
[ $# -gt 0 ] || { echo "usage: hello.sh <arguments>" >&2; exit 2; }
echo "hello.sh running in $(pwd) with $# arguments: $*"
