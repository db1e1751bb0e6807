#!/bin/sh
# Sample payload for SFX: prints the folder it runs in and the arguments it received.
echo "hello.sh running in $(pwd) with arguments: $*"
