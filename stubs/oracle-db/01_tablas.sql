-- Stand-in for the Oracle server's ERP schema (see crear.sh): the tables the program reads, only
-- the columns it uses. Unquoted identifiers, so Oracle's upper-case names resolve.
CREATE VIEW dual AS SELECT 'X'::varchar AS dummy;

CREATE TABLE gaunitip (
    cod varchar(10) PRIMARY KEY,
    n_decim numeric(2)
);
