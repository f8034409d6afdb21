#!/bin/sh
# The install step of the resource center's PHP package, standing in for its Windows installer.
cd "$(dirname "$0")" && chmod +x php
