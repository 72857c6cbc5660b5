-- Historico: the command queue and the list of stores, and the program's MariaDB user.
CREATE DATABASE IF NOT EXISTS Historico;

CREATE TABLE IF NOT EXISTS Historico.COMANDOS (
    LOJA int NOT NULL,
    INDX int NOT NULL,
    COMANDO text NOT NULL,
    GUID varchar(36) NOT NULL
);

-- CONEXAO: the OLE DB connection string of the store's database.
CREATE TABLE IF NOT EXISTS Historico.CONEXOES (
    LOJA int NOT NULL PRIMARY KEY,
    CONEXAO varchar(500) NOT NULL
);

CREATE USER IF NOT EXISTS 'replic'@'localhost' IDENTIFIED BY 'replic';
GRANT ALL PRIVILEGES ON *.* TO 'replic'@'localhost';
