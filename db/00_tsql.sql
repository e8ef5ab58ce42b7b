-- Stand-in for Microsoft SQL Server: the T-SQL built-ins the program uses, as PostgreSQL functions in schema dbo
-- (the database's search_path is "dbo, public"), plus string "+" and the catalog bits EF6 asks for. The SQL Server
-- stand-in (stubs/SqlServer) rewrites T-SQL syntax; everything that is a function call stays a function call here.
CREATE SCHEMA IF NOT EXISTS dbo;
CREATE SCHEMA IF NOT EXISTS sys;

-- T-SQL "+" on strings is concatenation (NULL + 'x' is NULL, as with CONCAT_NULL_YIELDS_NULL ON).
DO $$
BEGIN
    IF to_regoperator('dbo.+(text,text)') IS NULL THEN
        CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
    END IF;
END $$;

-- ---------------------------------------------------------------- NULLs, strings
-- ISNULL(a, b) has the type of a: a string column with a number default stays a string.
CREATE OR REPLACE FUNCTION dbo.isnull(a anycompatible, b anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b)';
CREATE OR REPLACE FUNCTION dbo.isnull(a text, b text) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b)';
CREATE OR REPLACE FUNCTION dbo.isnull(a text, b numeric) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b::text)';
CREATE OR REPLACE FUNCTION dbo.iif(c boolean, a anycompatible, b anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN c THEN a ELSE b END';
-- LEN ignores trailing blanks.
CREATE OR REPLACE FUNCTION dbo.len(s text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$SELECT length(rtrim(s, ' '))$$;
CREATE OR REPLACE FUNCTION dbo.len(n numeric) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT length(n::text)';
CREATE OR REPLACE FUNCTION dbo.datalength(s text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT octet_length(s)';
-- CHARINDEX(find, in [, start]): 1-based, 0 when missing; case-insensitive like the default SQL Server collation.
CREATE OR REPLACE FUNCTION dbo.charindex(find text, s text, start integer DEFAULT 1) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE WHEN find IS NULL OR s IS NULL THEN NULL
                WHEN coalesce(start, 1) <= 1 THEN strpos(lower(s), lower(find))
                WHEN strpos(lower(substr(s, start)), lower(find)) = 0 THEN 0
                ELSE strpos(lower(substr(s, start)), lower(find)) + start - 1 END$$;
CREATE OR REPLACE FUNCTION dbo.replicate(s text, n integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT repeat(s, n)';
CREATE OR REPLACE FUNCTION dbo.space(n integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$SELECT repeat(' ', n)$$;
CREATE OR REPLACE FUNCTION dbo.stuff(s text, start integer, len integer, repl text) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$SELECT overlay(s placing coalesce(repl, '') from start for len)$$;
CREATE OR REPLACE FUNCTION dbo.isnumeric(s text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN s ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$$;
CREATE OR REPLACE FUNCTION dbo.isnumeric(n numeric) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT 1';

-- ---------------------------------------------------------------- numbers
-- ROUND(float, n) and ROUND(x, n, truncate).
CREATE OR REPLACE FUNCTION dbo.round(x double precision, n integer) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT round(x::numeric, n)::double precision';
CREATE OR REPLACE FUNCTION dbo.round(x numeric, n integer, f integer) RETURNS numeric
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN coalesce(f, 0) <> 0 THEN trunc(x, n) ELSE round(x, n) END';
CREATE OR REPLACE FUNCTION dbo.square(x double precision) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT x * x';

-- SUM with T-SQL result types (SUM of int is int, not bigint); the stand-in turns SUM( into dbo.tsum(.
CREATE OR REPLACE FUNCTION dbo.tsum_step(s integer, v smallint) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN v IS NULL THEN s ELSE coalesce(s, 0) + v END';
CREATE OR REPLACE FUNCTION dbo.tsum_step(s double precision, v real) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN v IS NULL THEN s ELSE coalesce(s, 0) + v END';
DO $$
DECLARE a text[];
BEGIN
    FOREACH a SLICE 1 IN ARRAY ARRAY[
        ['smallint', 'integer', 'dbo.tsum_step'], ['integer', 'integer', 'int4pl'], ['bigint', 'bigint', 'int8pl'],
        ['numeric', 'numeric', 'numeric_add'], ['real', 'double precision', 'dbo.tsum_step'],
        ['double precision', 'double precision', 'float8pl'], ['money', 'money', 'cash_pl'], ['interval', 'interval', 'interval_pl']]
    LOOP
        EXECUTE format('CREATE OR REPLACE AGGREGATE dbo.tsum(%s) (SFUNC = %s, STYPE = %s)', a[1], a[3], a[2]);
    END LOOP;
END $$;

-- ---------------------------------------------------------------- dates
CREATE OR REPLACE FUNCTION dbo.getdate() RETURNS timestamp(3)
    LANGUAGE sql STABLE AS 'SELECT statement_timestamp()::timestamp(3)';
CREATE OR REPLACE FUNCTION dbo.sysdatetime() RETURNS timestamp
    LANGUAGE sql STABLE AS 'SELECT statement_timestamp()::timestamp';
CREATE OR REPLACE FUNCTION dbo.getutcdate() RETURNS timestamp(3)
    LANGUAGE sql STABLE AS $$SELECT (statement_timestamp() AT TIME ZONE 'UTC')::timestamp(3)$$;
CREATE OR REPLACE FUNCTION dbo.sysutcdatetime() RETURNS timestamp
    LANGUAGE sql STABLE AS $$SELECT statement_timestamp() AT TIME ZONE 'UTC'$$;

-- Date part names and their T-SQL abbreviations.
CREATE OR REPLACE FUNCTION dbo.tsql_datepart_name(part text) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE lower(part)
        WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
        WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dy' THEN 'dayofyear' WHEN 'y' THEN 'dayofyear'
        WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week'
        WHEN 'dw' THEN 'weekday' WHEN 'w' THEN 'weekday' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute'
        WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'ms' THEN 'millisecond'
        WHEN 'mcs' THEN 'microsecond' WHEN 'isowk' THEN 'iso_week' WHEN 'isoww' THEN 'iso_week'
        ELSE lower(part) END$$;

CREATE OR REPLACE FUNCTION dbo.dateadd(part text, n numeric, d timestamp) RETURNS timestamp
    LANGUAGE sql IMMUTABLE AS $$
    SELECT d + CASE dbo.tsql_datepart_name(part)
        WHEN 'year' THEN make_interval(years => trunc(n)::int)
        WHEN 'quarter' THEN make_interval(months => 3 * trunc(n)::int)
        WHEN 'month' THEN make_interval(months => trunc(n)::int)
        WHEN 'week' THEN make_interval(days => 7 * trunc(n)::int)
        WHEN 'hour' THEN make_interval(hours => trunc(n)::int)
        WHEN 'minute' THEN make_interval(mins => trunc(n)::int)
        WHEN 'second' THEN make_interval(secs => trunc(n))
        WHEN 'millisecond' THEN make_interval(secs => trunc(n) / 1000)
        WHEN 'microsecond' THEN make_interval(secs => trunc(n) / 1000000)
        ELSE make_interval(days => trunc(n)::int) END$$;   -- day, dayofyear, weekday

-- DATEDIFF counts the boundaries crossed between a and b.
CREATE OR REPLACE FUNCTION dbo.datediff(part text, a timestamp, b timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE dbo.tsql_datepart_name(part)
        WHEN 'year' THEN extract(year FROM b)::int - extract(year FROM a)::int
        WHEN 'quarter' THEN (extract(year FROM b)::int * 4 + extract(quarter FROM b)::int) - (extract(year FROM a)::int * 4 + extract(quarter FROM a)::int)
        WHEN 'month' THEN (extract(year FROM b)::int * 12 + extract(month FROM b)::int) - (extract(year FROM a)::int * 12 + extract(month FROM a)::int)
        WHEN 'week' THEN ((b::date - extract(dow FROM b)::int) - (a::date - extract(dow FROM a)::int)) / 7
        WHEN 'hour' THEN (extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)::int
        WHEN 'minute' THEN (extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)::int
        WHEN 'second' THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))::int
        WHEN 'millisecond' THEN (extract(epoch FROM date_trunc('milliseconds', b) - date_trunc('milliseconds', a)) * 1000)::int
        ELSE b::date - a::date END$$;

-- DATEPART with SQL Server's defaults: weeks start on Sunday (DATEFIRST 7), weekday Sunday = 1.
CREATE OR REPLACE FUNCTION dbo.datepart(part text, d timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE dbo.tsql_datepart_name(part)
        WHEN 'year' THEN extract(year FROM d)::int
        WHEN 'quarter' THEN extract(quarter FROM d)::int
        WHEN 'month' THEN extract(month FROM d)::int
        WHEN 'dayofyear' THEN extract(doy FROM d)::int
        WHEN 'day' THEN extract(day FROM d)::int
        WHEN 'week' THEN ((extract(doy FROM d)::int - 1 + extract(dow FROM date_trunc('year', d))::int) / 7) + 1
        WHEN 'iso_week' THEN extract(week FROM d)::int
        WHEN 'weekday' THEN extract(dow FROM d)::int + 1
        WHEN 'hour' THEN extract(hour FROM d)::int
        WHEN 'minute' THEN extract(minute FROM d)::int
        WHEN 'second' THEN floor(extract(second FROM d))::int
        WHEN 'millisecond' THEN (floor(extract(milliseconds FROM d)))::int % 1000
        ELSE NULL END$$;
CREATE OR REPLACE FUNCTION dbo.datename(part text, d timestamp) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE dbo.tsql_datepart_name(part)
        WHEN 'month' THEN to_char(d, 'FMMonth') WHEN 'weekday' THEN to_char(d, 'FMDay')
        ELSE dbo.datepart(part, d)::text END$$;
CREATE OR REPLACE FUNCTION dbo.year(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM d)::int';
CREATE OR REPLACE FUNCTION dbo.month(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(month FROM d)::int';
CREATE OR REPLACE FUNCTION dbo.day(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS 'SELECT extract(day FROM d)::int';
CREATE OR REPLACE FUNCTION dbo.eomonth(d timestamp, add_months integer DEFAULT 0) RETURNS date
    LANGUAGE sql IMMUTABLE AS $$SELECT (date_trunc('month', d) + make_interval(months => coalesce(add_months, 0) + 1) - interval '1 day')::date$$;
CREATE OR REPLACE FUNCTION dbo.datefromparts(y integer, m integer, d integer) RETURNS date
    LANGUAGE sql IMMUTABLE AS 'SELECT make_date(y, m, d)';

-- CONVERT(varchar, x, style): the stand-in turns it into CAST(dbo.tsql_format(x, style) AS varchar(n)).
CREATE OR REPLACE FUNCTION dbo.tsql_format(d timestamp, style integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
    SELECT CASE style
        WHEN 1 THEN to_char(d, 'MM/DD/YY') WHEN 101 THEN to_char(d, 'MM/DD/YYYY')
        WHEN 2 THEN to_char(d, 'YY.MM.DD') WHEN 102 THEN to_char(d, 'YYYY.MM.DD')
        WHEN 3 THEN to_char(d, 'DD/MM/YY') WHEN 103 THEN to_char(d, 'DD/MM/YYYY')
        WHEN 4 THEN to_char(d, 'DD.MM.YY') WHEN 104 THEN to_char(d, 'DD.MM.YYYY')
        WHEN 5 THEN to_char(d, 'DD-MM-YY') WHEN 105 THEN to_char(d, 'DD-MM-YYYY')
        WHEN 8 THEN to_char(d, 'HH24:MI:SS') WHEN 108 THEN to_char(d, 'HH24:MI:SS')
        WHEN 10 THEN to_char(d, 'MM-DD-YY') WHEN 110 THEN to_char(d, 'MM-DD-YYYY')
        WHEN 11 THEN to_char(d, 'YY/MM/DD') WHEN 111 THEN to_char(d, 'YYYY/MM/DD')
        WHEN 12 THEN to_char(d, 'YYMMDD') WHEN 112 THEN to_char(d, 'YYYYMMDD')
        WHEN 14 THEN to_char(d, 'HH24:MI:SS:MS') WHEN 114 THEN to_char(d, 'HH24:MI:SS:MS')
        WHEN 20 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS') WHEN 120 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS')
        WHEN 21 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS') WHEN 121 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS')
        WHEN 23 THEN to_char(d, 'YYYY-MM-DD')
        WHEN 126 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS') WHEN 127 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS')
        ELSE to_char(d, 'YYYY-MM-DD HH24:MI:SS') END$$;
CREATE OR REPLACE FUNCTION dbo.tsql_format(d date, style integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT dbo.tsql_format(d::timestamp, style)';
CREATE OR REPLACE FUNCTION dbo.tsql_format(d timestamptz, style integer) RETURNS text
    LANGUAGE sql STABLE AS 'SELECT dbo.tsql_format(d::timestamp, style)';
CREATE OR REPLACE FUNCTION dbo.tsql_format(s text, style integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT s';
CREATE OR REPLACE FUNCTION dbo.tsql_format(n numeric, style integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT n::text';
CREATE OR REPLACE FUNCTION dbo.tsql_format(f double precision, style integer) RETURNS text
    LANGUAGE sql IMMUTABLE AS 'SELECT f::text';

-- ---------------------------------------------------------------- identity, ids, server and catalog
-- SCOPE_IDENTITY() / @@IDENTITY: the last value a sequence (serial / identity column) gave in this session.
CREATE OR REPLACE FUNCTION dbo.scope_identity() RETURNS numeric
    LANGUAGE plpgsql VOLATILE AS $$
BEGIN
    RETURN lastval();
EXCEPTION WHEN object_not_in_prerequisite_state THEN
    RETURN NULL;
END$$;
CREATE OR REPLACE FUNCTION dbo.newid() RETURNS uuid LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';

CREATE OR REPLACE FUNCTION dbo.serverproperty(name text) RETURNS text
    LANGUAGE sql STABLE AS $$
    SELECT CASE lower(name)
        WHEN 'engineedition' THEN '3'            -- Enterprise (5 would be Azure SQL Database)
        WHEN 'productversion' THEN '13.0.4001.0'
        WHEN 'productmajorversion' THEN '13'
        WHEN 'productlevel' THEN 'SP1'
        WHEN 'edition' THEN 'Enterprise Edition (64-bit)'
        WHEN 'servername' THEN 'localhost'
        WHEN 'machinename' THEN 'localhost'
        WHEN 'collation' THEN 'SQL_Latin1_General_CP1_CI_AS'
        WHEN 'isclustered' THEN '0'
        WHEN 'isfulltextinstalled' THEN '0'
        WHEN 'isintegratedsecurityonly' THEN '0'
        ELSE NULL END$$;
CREATE OR REPLACE FUNCTION dbo.db_id(name text DEFAULT NULL) RETURNS integer
    LANGUAGE sql STABLE AS 'SELECT oid::int FROM pg_database WHERE datname = coalesce(name, current_database())';
CREATE OR REPLACE FUNCTION dbo.db_name() RETURNS text LANGUAGE sql STABLE AS 'SELECT current_database()::text';
CREATE OR REPLACE FUNCTION dbo.object_id(name text, type text DEFAULT NULL) RETURNS integer
    LANGUAGE sql STABLE AS $$
    SELECT coalesce(to_regclass(replace(replace(name, '[', '"'), ']', '"'))::oid::int,
                    (SELECT min(p.oid)::int FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
                     WHERE lower(p.proname) = lower(regexp_replace(name, '^.*[.\[]|\]', '', 'g')) AND n.nspname IN ('dbo', 'public')))$$;

CREATE OR REPLACE VIEW sys.databases AS
    SELECT datname::text AS name, oid::int AS database_id, 'SQL_Latin1_General_CP1_CI_AS'::text AS collation_name
    FROM pg_database;
CREATE OR REPLACE VIEW sys.tables AS
    SELECT c.relname::text AS name, c.oid::int AS object_id, n.nspname::text AS schema_name
    FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
    WHERE c.relkind IN ('r', 'p') AND n.nspname NOT IN ('pg_catalog', 'information_schema');
