#!/bin/bash
# Starts QCC_Tool on the stand-ins in stubs/: builds the program and the stand-ins, then runs it
# under Mono with libTestEngine.so and libTestFlash.so found through LD_LIBRARY_PATH and
# nvscmd.exe through PATH. The board is $QCC_BOARD, by default a copy of stubs/board.txt.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
dotnet build "$stubs/../src/QCC_Tool.csproj" -nologo -v q
make -s -C "$stubs"
export QCC_BOARD=${QCC_BOARD:-$stubs/bin/board.txt}
[ -f "$QCC_BOARD" ] || cp "$stubs/board.txt" "$QCC_BOARD"
export LD_LIBRARY_PATH=$stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
export PATH=$stubs/bin:$PATH
cd "$stubs/../src/bin/Debug/net48"
exec mono QCC_Tool.exe "$@"
