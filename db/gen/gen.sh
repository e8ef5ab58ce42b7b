#!/bin/bash
# Regenerates db/10_tables.sql from the entities of part 004 (run after changing an entity).
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q -clp:ErrorsOnly gen.csproj
mono bin/Debug/net48/gen.exe | python3 totables.py > ../10_tables.sql
