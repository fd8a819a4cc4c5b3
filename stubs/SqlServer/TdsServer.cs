// Stands in for SQL Server: the listener of the stand-in and what it sets up in PostgreSQL. Each
// SQL Server database is a PostgreSQL database of the lower-cased name, holding schema dbo (first
// on the search path) and schema sys with the catalog views, options and functions the code's
// T-SQL reads (sys.tables, sys.databases, INFORMATION_SCHEMA, GETDATE(), NEWID(), ...).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Npgsql;

namespace SqlServer
{
    public sealed class TdsServer : IDisposable
    {
        public const string ProductVersion = "16.0.1000.6";
        public const string DefaultPostgres = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";

        private readonly ConcurrentDictionary<string, bool> _prepared = new ConcurrentDictionary<string, bool>();
        private readonly int _port;
        private readonly string _postgres;
        private TcpListener _listener;

        /// <param name="port">TCP port on 127.0.0.1; 0 picks a free one.</param>
        /// <param name="postgres">Npgsql connection string of the PostgreSQL server (its database is ignored).</param>
        public TdsServer(int port, string postgres)
        {
            _port = port;
            _postgres = postgres;
        }

        public int Port { get; private set; }

        /// <summary>Per database, the spelling CREATE/ALTER TABLE gave each name (by its lower case),
        /// so that result columns keep the case SQL Server would give them.</summary>
        internal ConcurrentDictionary<string, ConcurrentDictionary<string, string>> Spellings { get; } = new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();

        /// <summary>Identity columns by database and table; cleared by any DDL.</summary>
        internal ConcurrentDictionary<string, string> IdentityColumns { get; } = new ConcurrentDictionary<string, string>();

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out var p) ? p : 1433;
            string postgres = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? DefaultPostgres;
            using (var server = new TdsServer(port, postgres))
            {
                server.Start();
                Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + server.Port + ", PostgreSQL " + new NpgsqlConnectionStringBuilder(postgres).Host);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "TDS listener" }.Start();
        }

        public void Dispose() => _listener?.Stop();

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                new Thread(() => new Session(this, client).Run()) { IsBackground = true, Name = "TDS session" }.Start();
            }
        }

        internal string ConnectionString(string database)
        {
            return new NpgsqlConnectionStringBuilder(_postgres) { Database = database, SearchPath = "dbo,public", IncludeErrorDetail = true, Enlist = false, CommandTimeout = 0 }.ConnectionString;
        }

        /// <summary>Opens a connection to a database, setting the database up on first use (or
        /// when it has just been created, perhaps after a drop under the same name).</summary>
        internal NpgsqlConnection Open(string database, bool created = false)
        {
            var connection = new NpgsqlConnection(ConnectionString(database));
            connection.Open();
            if (created || !_prepared.ContainsKey(database))
            {
                using (var tx = connection.BeginTransaction())
                using (var command = new NpgsqlCommand(SetupSql, connection, tx))
                {
                    command.ExecuteNonQuery();
                    tx.Commit();
                }
                var spellings = new ConcurrentDictionary<string, string>();
                using (var command = new NpgsqlCommand("SELECT name, spelling FROM sys.spellings", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read()) spellings[reader.GetString(0)] = reader.GetString(1);
                }
                Spellings[database] = spellings;
                _prepared[database] = true;
            }
            return connection;
        }

        /// <summary>
        /// In the SQL below, sys.objects lists only tables, sys.extended_properties and
        /// sys.assemblies are always empty, sys.types gives PostgreSQL's own type names,
        /// sys.databases reports 160 as the compatibility level of every database but the current
        /// one, DATALENGTH on text counts two bytes per character even where SQL Server's varchar
        /// would count one, and SERVERPROPERTY('ServerName') is fixed as localhost, unlike SQL
        /// Server, where each of these reflects the real server and database.
        /// </summary>
        private const string SetupSql = @"
SELECT pg_advisory_xact_lock(1433);
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS tds_information_schema;
CREATE COLLATION IF NOT EXISTS sys.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
CREATE TABLE IF NOT EXISTS sys.options (compatibility_level int NOT NULL);
INSERT INTO sys.options SELECT 160 WHERE NOT EXISTS (SELECT 1 FROM sys.options);
CREATE SEQUENCE IF NOT EXISTS sys.rowversion;
CREATE TABLE IF NOT EXISTS sys.spellings (name text PRIMARY KEY, spelling text NOT NULL);
CREATE OR REPLACE FUNCTION sys.bump_rowversion() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  NEW := jsonb_populate_record(NEW, jsonb_build_object(TG_ARGV[0], '\x' || encode(int8send(nextval('sys.rowversion')), 'hex')));
  RETURN NEW;
END $$;
-- SQL Server converts 0/1 to bit wherever a bit is expected; so does PostgreSQL for boolean now.
UPDATE pg_catalog.pg_cast SET castcontext = 'i' WHERE castsource = 'int4'::regtype AND casttarget = 'bool'::regtype;
-- T-SQL joins strings with + (NHibernate's LIKE (@p0+'%') among others).
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprnamespace = 'dbo'::regnamespace) THEN
    CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
  END IF;
END $$;
CREATE OR REPLACE VIEW sys.tables AS
  SELECT c.relname::text COLLATE sys.ci AS name, c.oid::int AS object_id, c.relnamespace::int AS schema_id, 'U'::text AS type, 'USER_TABLE'::text AS type_desc
  FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE c.relkind IN ('r', 'p') AND n.nspname NOT IN ('pg_catalog', 'information_schema', 'sys', 'pg_toast');
CREATE OR REPLACE VIEW sys.objects AS SELECT name, object_id, schema_id, type, type_desc, false AS is_ms_shipped FROM sys.tables;
CREATE OR REPLACE VIEW sys.extended_properties AS SELECT NULL::int AS class, NULL::int AS major_id, NULL::int AS minor_id, NULL::text AS name WHERE false;
CREATE OR REPLACE VIEW sys.databases AS
  SELECT d.datname::text COLLATE sys.ci AS name, d.oid::int AS database_id,
    CASE WHEN d.datname = current_database() THEN (SELECT compatibility_level FROM sys.options LIMIT 1) ELSE 160 END AS compatibility_level
  FROM pg_database d WHERE NOT d.datistemplate;
-- No CLR assemblies live in PostgreSQL; SqlClient's GetSchema (NHibernate's keyword import) reads these.
CREATE OR REPLACE VIEW sys.assemblies AS SELECT NULL::text AS name, NULL::int AS assembly_id WHERE false;
CREATE OR REPLACE VIEW sys.assembly_types AS
  SELECT NULL::text AS assembly_class, NULL::int AS assembly_id, NULL::boolean AS is_nullable, NULL::boolean AS is_fixed_length, NULL::smallint AS max_length WHERE false;
CREATE OR REPLACE VIEW sys.types AS
  SELECT t.typname::text COLLATE sys.ci AS name, NOT t.typnotnull AS is_nullable, t.typlen::smallint AS max_length, false AS is_table_type, false AS is_user_defined
  FROM pg_type t WHERE t.typtype = 'b' AND t.typnamespace = 'pg_catalog'::regnamespace;
CREATE OR REPLACE FUNCTION dbo.assemblyproperty(text, text) RETURNS text LANGUAGE sql STABLE AS 'SELECT NULL::text';
CREATE OR REPLACE VIEW tds_information_schema.tables AS
  SELECT table_catalog::text COLLATE sys.ci AS table_catalog, table_schema::text COLLATE sys.ci AS table_schema, table_name::text COLLATE sys.ci AS table_name,
    CASE table_type WHEN 'VIEW' THEN 'VIEW' ELSE 'BASE TABLE' END::text AS table_type
  FROM information_schema.tables WHERE table_schema NOT IN ('pg_catalog', 'information_schema', 'sys', 'tds_information_schema');
CREATE OR REPLACE VIEW tds_information_schema.columns AS
  SELECT table_catalog::text COLLATE sys.ci AS table_catalog, table_schema::text COLLATE sys.ci AS table_schema, table_name::text COLLATE sys.ci AS table_name,
    column_name::text COLLATE sys.ci AS column_name, ordinal_position::int AS ordinal_position, column_default::text AS column_default, is_nullable::text AS is_nullable,
    CASE udt_name WHEN 'int4' THEN 'int' WHEN 'int8' THEN 'bigint' WHEN 'int2' THEN 'smallint' WHEN 'bool' THEN 'bit' WHEN 'varchar' THEN 'nvarchar'
      WHEN 'text' THEN 'nvarchar' WHEN 'bpchar' THEN 'nchar' WHEN 'timestamp' THEN CASE WHEN datetime_precision = 3 THEN 'datetime' ELSE 'datetime2' END
      WHEN 'timestamptz' THEN 'datetimeoffset' WHEN 'uuid' THEN 'uniqueidentifier' WHEN 'bytea' THEN 'varbinary' WHEN 'float8' THEN 'float'
      WHEN 'float4' THEN 'real' WHEN 'numeric' THEN 'decimal' ELSE udt_name::text END AS data_type,
    CASE WHEN udt_name IN ('text', 'bytea') THEN -1 ELSE character_maximum_length::int END AS character_maximum_length,
    numeric_precision::int AS numeric_precision, numeric_scale::int AS numeric_scale
  FROM information_schema.columns WHERE table_schema NOT IN ('pg_catalog', 'information_schema', 'sys', 'tds_information_schema');
CREATE OR REPLACE VIEW tds_information_schema.table_constraints AS
  SELECT constraint_catalog::text COLLATE sys.ci AS constraint_catalog, constraint_schema::text COLLATE sys.ci AS constraint_schema,
    constraint_name::text COLLATE sys.ci AS constraint_name, table_catalog::text COLLATE sys.ci AS table_catalog, table_schema::text COLLATE sys.ci AS table_schema,
    table_name::text COLLATE sys.ci AS table_name, constraint_type::text AS constraint_type
  FROM information_schema.table_constraints WHERE constraint_type IN ('PRIMARY KEY', 'UNIQUE', 'FOREIGN KEY', 'CHECK') AND table_schema NOT IN ('pg_catalog', 'information_schema', 'sys');
CREATE OR REPLACE VIEW tds_information_schema.key_column_usage AS
  SELECT constraint_catalog::text COLLATE sys.ci AS constraint_catalog, constraint_schema::text COLLATE sys.ci AS constraint_schema,
    constraint_name::text COLLATE sys.ci AS constraint_name, table_catalog::text COLLATE sys.ci AS table_catalog, table_schema::text COLLATE sys.ci AS table_schema,
    table_name::text COLLATE sys.ci AS table_name, column_name::text COLLATE sys.ci AS column_name, ordinal_position::int AS ordinal_position
  FROM information_schema.key_column_usage WHERE table_schema NOT IN ('pg_catalog', 'information_schema', 'sys');
CREATE OR REPLACE FUNCTION dbo.getdate() RETURNS timestamp LANGUAGE sql VOLATILE AS 'SELECT clock_timestamp()::timestamp(3)';
CREATE OR REPLACE FUNCTION dbo.getutcdate() RETURNS timestamp LANGUAGE sql VOLATILE AS $$SELECT (clock_timestamp() AT TIME ZONE 'UTC')::timestamp(3)$$;
CREATE OR REPLACE FUNCTION dbo.sysdatetime() RETURNS timestamp LANGUAGE sql VOLATILE AS 'SELECT clock_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION dbo.sysutcdatetime() RETURNS timestamp LANGUAGE sql VOLATILE AS $$SELECT clock_timestamp() AT TIME ZONE 'UTC'$$;
CREATE OR REPLACE FUNCTION dbo.newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';
CREATE OR REPLACE FUNCTION dbo.db_name() RETURNS text LANGUAGE sql STABLE AS 'SELECT current_database()';
CREATE OR REPLACE FUNCTION dbo.datalength(bytea) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT octet_length($1)';
CREATE OR REPLACE FUNCTION dbo.datalength(text) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT 2 * length($1)';
CREATE OR REPLACE FUNCTION dbo.len(text) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE OR REPLACE FUNCTION dbo.serverproperty(text) RETURNS text LANGUAGE sql STABLE AS $$
  SELECT CASE lower($1) WHEN 'productversion' THEN '" + ProductVersion + @"' WHEN 'productmajorversion' THEN '16' WHEN 'edition' THEN 'Developer Edition (64-bit)'
    WHEN 'engineedition' THEN '3' WHEN 'servername' THEN 'localhost' WHEN 'collation' THEN 'SQL_Latin1_General_CP1_CI_AS' END $$;
";
    }
}
