-- Stand-in for WeltaTra's SQL Server database: the plainest PostgreSQL 15 form of the model of WeltaTraContext,
-- for the statements that EF6's SQL Server generator writes and ServicosNpgsql rewrites.
DROP SCHEMA IF EXISTS dbo CASCADE;
CREATE SCHEMA dbo;
SET search_path = dbo, public;

-- DbFunctions.TruncateTime emits cast(... as datetime2)
CREATE DOMAIN datetime2 AS timestamp;

-- EF compares bit columns with 1 and 0
CREATE FUNCTION booleano_igual(boolean, integer) RETURNS boolean AS 'SELECT $1 = ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION booleano_diferente(boolean, integer) RETURNS boolean AS 'SELECT $1 <> ($2 <> 0)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION inteiro_igual(integer, boolean) RETURNS boolean AS 'SELECT ($1 <> 0) = $2' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION inteiro_diferente(integer, boolean) RETURNS boolean AS 'SELECT ($1 <> 0) <> $2' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = booleano_igual);
CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = booleano_diferente);
CREATE OPERATOR = (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = inteiro_igual);
CREATE OPERATOR <> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = inteiro_diferente);

CREATE TABLE "Usuario" (
    "Id" serial PRIMARY KEY,
    "Nome" text,
    "Email" text,
    "Senha" text,
    "Documento" text,
    "Excluido" boolean NOT NULL,
    "Master" integer NOT NULL,
    "Discriminator" varchar(128)
);

CREATE TABLE "Cliente" (
    "Id" integer PRIMARY KEY REFERENCES "Usuario",
    "DataDeNascimento" date NOT NULL,
    "PlayerId" text,
    "Empresa_Id" integer REFERENCES "Usuario"
);

CREATE TABLE "Idoso" (
    "Id" serial PRIMARY KEY,
    "IdCliente" integer NOT NULL REFERENCES "Cliente",
    "Nome" text,
    "GrauDeParentesco" text,
    "DataDeNascimento" date NOT NULL,
    "Excluido" boolean NOT NULL,
    "IdPulseira" integer,
    "DataInicial" timestamp NOT NULL,
    "DataFinal" timestamp
);

CREATE TABLE "Pulseira" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer REFERENCES "Idoso",
    "Imei" text,
    "Bateria" integer NOT NULL,
    "SinalGsm" integer NOT NULL,
    "SinalWifi" integer,
    "Telefone" varchar(15),
    "ModoDeTrabalho" integer,
    "IntervaloDeMonitoramento" integer,
    "DataDeAtualizacao" timestamp,
    "Excluido" boolean NOT NULL
);

CREATE TABLE "Monitoramento" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer NOT NULL REFERENCES "Idoso",
    "Data" timestamp NOT NULL,
    "FrequenciaCardiaca" integer,
    "Sistolica" integer,
    "Diastolica" integer,
    "Saturacao" integer,
    "AcucarNoSangue" numeric(18, 2)
);

CREATE TABLE "Localizacao" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer NOT NULL,
    "Data" timestamp NOT NULL,
    "DataAparelho" timestamp,
    "Latitude" text,
    "Longitude" text,
    "Velocidade" numeric(18, 2) NOT NULL,
    "Angulo" numeric(18, 2) NOT NULL
);

CREATE TABLE "LocalizacaoLBS" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer NOT NULL,
    "Data" timestamp NOT NULL,
    "DataAparelho" timestamp,
    "Mcc" text,
    "Mnc" text,
    "Lac" text,
    "Cid" text
);

CREATE TABLE "Alarme" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer NOT NULL,
    "Data" timestamp NOT NULL,
    "TipoDeAlarme" integer NOT NULL
);

CREATE TABLE "Configuracao" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer,
    "FrequenciaCardiacaMinima" integer NOT NULL,
    "FrequenciaCardiacaMaxima" integer NOT NULL,
    "SistolicaMinima" integer NOT NULL,
    "SistolicaMaxima" integer NOT NULL,
    "DiastolicaMinima" integer NOT NULL,
    "DiastolicaMaxima" integer NOT NULL,
    "SaturacaoMinima" integer NOT NULL,
    "SaturacaoMaxima" integer NOT NULL
);

CREATE TABLE "Notificacao" (
    "Id" serial PRIMARY KEY,
    "IdIdoso" integer NOT NULL REFERENCES "Idoso",
    "Data" timestamp NOT NULL,
    "Tipo" integer NOT NULL,
    "Texto" text
);

CREATE TABLE "ServerLog" (
    "Id" serial PRIMARY KEY,
    "TextoLog" text,
    "DataHora" timestamp NOT NULL
);

CREATE TABLE "Comando" (
    "Id" serial PRIMARY KEY,
    "Resquest" varchar(120),
    "Command" varchar(2000)
);
