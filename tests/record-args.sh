#!/bin/sh
# Stands for a program that the product or ActKey starts: it records its arguments beside itself.
echo "$@" > "$0.args"
