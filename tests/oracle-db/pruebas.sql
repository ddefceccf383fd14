-- Functions and data that only the data-access tests use (loaded by the README's test command).
CREATE TABLE pruebas_anotaciones (texto varchar(100));

CREATE TABLE pruebas_filas (cod varchar(10), cantidad numeric(10,2), orden integer);
INSERT INTO pruebas_filas VALUES ('A', 1.5, 1), ('B', NULL, 2), ('C', 3, 3);

CREATE SCHEMA pruebas_pkg;

CREATE FUNCTION pruebas_pkg.sumar(p_a integer, p_b integer) RETURNS integer
LANGUAGE sql AS $$ SELECT p_a + p_b $$;

CREATE FUNCTION pruebas_pkg.dividir(p_a integer, p_b integer, OUT resultado integer, OUT p_resto integer)
LANGUAGE sql AS $$ SELECT p_a / p_b, p_a % p_b $$;

CREATE FUNCTION pruebas_pkg.filas(p_desde text) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE v_cursor refcursor;
BEGIN
    OPEN v_cursor FOR SELECT cod, cantidad FROM pruebas_filas WHERE cod >= p_desde ORDER BY orden;
    RETURN v_cursor;
END $$;

CREATE FUNCTION pruebas_pkg.anotar(p_texto text) RETURNS integer
LANGUAGE sql AS $$ INSERT INTO pruebas_anotaciones VALUES (p_texto) RETURNING 1 $$;

CREATE FUNCTION pruebas_pkg.fallar() RETURNS integer
LANGUAGE plpgsql AS $$ BEGIN RAISE EXCEPTION 'fallo de prueba'; END $$;

INSERT INTO gaunitip VALUES ('PRU', 3), ('PRN', NULL);
