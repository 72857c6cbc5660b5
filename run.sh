#!/bin/bash
# bash run.sh test   installs what is missing, starts MariaDB, builds and runs the tests
# bash run.sh start  the same, then starts the program under Xvfb with two sample stores
#                    and the web-service stand-in (stubs/WsServidor.cs)
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all

Faltam=""
for Pacote in mono-complete mariadb-server xvfb xauth; do
    dpkg -s $Pacote >/dev/null 2>&1 || Faltam="$Faltam $Pacote"
done
if [ -n "$Faltam" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $Faltam >/dev/null
fi

if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    mysqld --user=mysql >/tmp/mysqld.log 2>&1 &
    for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql < src/Historico.sql

# Lays the settings out in folder $1 at the paths Arquivo names, as Mono opens them there
# with MONO_IOMAP=all, and starts the web-service stand-in, which writes to $1/ws.txt.
Preparar() {
    mkdir -p "$1/C:/SOLDAREN" "$1/c:/SOLDAREN/Replic"
    cp src/SitePBM.xml "$1/C:/SOLDAREN/"
    cp src/Config.xml "$1/c:/SOLDAREN/Replic/"
    mkdir -p stubs/bin
    mcs -nologo -out:stubs/bin/WsServidor.exe -r:System.Xml.dll stubs/WsServidor.cs
    mono stubs/bin/WsServidor.exe http://127.0.0.1:8733/ "$1/ws.txt" &
    trap "kill $! 2>/dev/null" EXIT
    cd "$1"
}

case "$1" in
test)
    dotnet build -nologo -v q tests/Replic.COMP.Tests.csproj
    Preparar tests/bin/Debug/net48
    xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe Replic.COMP.Tests.dll
    ;;
start)
    mysql -e "CREATE DATABASE IF NOT EXISTS Loja1; CREATE DATABASE IF NOT EXISTS Loja2;
        REPLACE INTO Historico.CONEXOES VALUES
        (1, 'Provider=SQLOLEDB;Data Source=localhost;Initial Catalog=Loja1;User ID=replic;Password=replic'),
        (2, 'Provider=SQLOLEDB;Data Source=localhost;Initial Catalog=Loja2;User ID=replic;Password=replic');"
    dotnet build -nologo -v q src/Replic.COMP.csproj
    Preparar src/bin/Debug/net48
    xvfb-run -a mono Replic.COMP.exe
    ;;
*)
    echo "usage: bash run.sh test|start"
    exit 2
    ;;
esac
