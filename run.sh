#!/bin/bash
# bash run.sh test: builds and tests QLTK; bash run.sh: starts it with its stand-ins.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null || ! command -v mysqld_safe >/dev/null || ! command -v gcc >/dev/null; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel xvfb mariadb-server gcc
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
	service mariadb start >/dev/null || (mysqld_safe >/dev/null 2>&1 &)
	until mariadb-admin ping >/dev/null 2>&1; do sleep 1; done
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS qltk; CREATE USER IF NOT EXISTS 'qltk'@'127.0.0.1' IDENTIFIED BY 'qltk'; GRANT ALL ON qltk.* TO 'qltk'@'127.0.0.1';"
mariadb qltk < src/database.sql
if [ -z "$DISPLAY" ]; then
	(Xvfb :99 >/dev/null 2>&1 &)
	export DISPLAY=:99
fi
export MONO_IOMAP=all
dotnet build tests
for dir in src tests; do gcc -o $dir/bin/Debug/net48/Game.exe stubs/game.c; done
if [ "$1" = test ]; then
	dotnet test tests --no-build
	exit
fi
cd src/bin/Debug/net48
api=$(sed -n 6p Info/setting.txt)
port=${api#http://*:}
python3 ../../../../stubs/telegram.py ${port%%/*} &
trap "kill $!" EXIT
mono QLTK.exe
