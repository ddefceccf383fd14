-- Demo data of the stand-in database (see crear.sh), for the start and the tests. Group 01,
-- company 001, TIP_VC V (sale) and C (purchase), as in web/web.config.
INSERT INTO rsocial VALUES ('R100', 'Ferretería Norte SL'), ('R101', 'Suministros Sur SA'),
    ('R102', 'Construcciones Este SL'), ('R500', 'Distribuciones Dalrazo SL');

INSERT INTO ggclipr (empgrupo_cod, tip_vc, cod, nombre, rsocial_cod, riesgocon, tipfactalb, n_copfactu,
                     f_alta, monedas_cod, idiomas_cod, gvagente_cod, gaunitip_pr, factutipo_cod)
VALUES ('01', 'V', 100, 'Ferretería Norte', 'R100', 15000.50, 1, 2, DATE '2020-03-01', 'EUR', 'CAS', 7, 'UD', 'FA'),
       ('01', 'V', 101, 'Suministros Sur', 'R101', NULL, NULL, NULL, DATE '2021-06-15', 'EUR', 'CAS', NULL, 'KG', 'FA'),
       ('01', 'V', 102, 'Construcciones Este', 'R102', 5000, 2, 1, DATE '2019-01-10', 'EUR', 'ING', 8, 'UD', 'FB'),
       ('01', 'V', 500, 'Distribuciones Dalrazo', 'R500', 0, 1, 1, DATE '2018-05-05', 'EUR', 'CAS', 9, 'UD', 'FA'),
       ('01', 'C', 500, 'Distribuciones Dalrazo', 'R500', NULL, NULL, NULL, DATE '2018-05-05', 'EUR', 'CAS', NULL, NULL, NULL);
INSERT INTO ggclipr (empgrupo_cod, tip_vc, cod, nombre, rsocial_cod, f_alta, monedas_cod, idiomas_cod, gvagente_cod)
SELECT '01', 'V', 200 + n, 'Cliente de muestra ' || n, 'R101', DATE '2022-01-01', 'EUR', 'CAS', 7 FROM generate_series(1, 10) n;

INSERT INTO gvcliage VALUES ('01', 'V', 102, 7);

INSERT INTO gvagente VALUES
    ('01', 7, 'Agente Siete', '01', 'C', 500, 'S', 7, 0, 'Zona norte', 'V', 'A', 'AGENTE7', 'TIPOAG', 'A', 0),
    ('01', 8, 'Agente Ocho', '01', 'C', 500, 'N', 7, 2.5, NULL, 'V', 'A', NULL, 'TIPOAG', 'A', 100),
    ('01', 9, 'Distribuidor Nueve', '01', 'C', 500, 'N', 9, 0, 'Distribuidor', 'V', 'A', NULL, 'TIPOAG', 'D', 0);

INSERT INTO usrnom VALUES
    ('JPEREZ', 'clave1', 'N', 'Juan Pérez', 'CAS', 'N', '01', '001', 'N', 'INT', 'jperez@dalrazo.example'),
    ('AGENTE7', 'clave7', 'N', 'Agente Siete', 'CAS', 'N', '01', '001', 'N', 'AGE', NULL),
    ('SUPER', 'claves', 'S', 'Supervisor de ventas', 'CAS', 'N', '01', '001', 'N', 'INT', NULL);

INSERT INTO ggcliclasi VALUES
    ('01', 'V', 100, 'B2BLOGIN', 'L', 'norte'), ('01', 'V', 100, 'B2BPASS', 'P', 'pnorte'),
    ('01', 'V', 100, 'TIPOCLIB2B', '2', NULL),
    ('01', 'V', 500, 'B2BLOGIN', 'L', 'dalrazo'), ('01', 'V', 500, 'B2BPASS', 'P', 'pdalrazo');

INSERT INTO b2b_usuarios VALUES
    ('01', 'NORTE', 'PNORTE', 'CLIENTE'), ('01', 'DALRAZO', 'PDALRAZO', 'DISTRIBUIDOR'),
    ('01', 'AGENTE7', 'CLAVE7', 'AGENTE'), ('01', 'SUPER', 'CLAVES', 'SUPERVENTAS'),
    ('01', 'JPEREZ', 'CLAVE1', 'INGENIERO');

INSERT INTO idiomas VALUES ('CAS', 'es-ES', 'Castellano'), ('ING', 'en-GB', 'Inglés');
INSERT INTO traducciones VALUES ('IDIOMAS', 'DESCRIP', 'ING', 'ING', 'English'), ('IDIOMAS', 'DESCRIP', 'ING', 'CAS', 'Spanish');

INSERT INTO b2b_param VALUES
    ('01', '001', 'V', 'B2B_IDIOMAS', 'CAS,ING'), ('01', '001', 'V', 'B2B_ALMACEN_DEF', 'ALM01');

INSERT INTO accesos_menu VALUES
    ('B2B', 'VENTAS', 'GAMOVI_ALMDEF', 'AG', '7'), ('B2B', 'VENTAS', 'GAMOVI_ALMDEF', 'SVT', NULL);

INSERT INTO gaunitip VALUES ('KG', 3), ('UD', 0), ('M', 2);

INSERT INTO gaart VALUES
    ('01', 'A001', 'Tornillo hexagonal M6', DATE '2015-01-01', NULL),
    ('01', 'A002', 'Tuerca autoblocante M6', DATE '2015-01-01', NULL),
    ('01', 'A003', 'Arandela plana M6', DATE '2015-01-01', NULL),
    ('01', 'A004', 'Taco de nailon 8 mm', DATE '2016-01-01', NULL),
    ('01', 'A005', 'Broca de acero 6 mm', DATE '2016-01-01', DATE '2017-01-01'),
    ('01', 'A006', 'Cinta métrica 5 m', DATE '2030-01-01', NULL),
    ('01', 'A007', 'Llave allen 5 mm', DATE '2018-01-01', NULL);
INSERT INTO gaartclasi SELECT '01', cod, 'PUBLICO', 'S' FROM gaart WHERE cod <> 'A007';
INSERT INTO gaartclasi VALUES ('01', 'A007', 'PUBLICO', 'N');
INSERT INTO gaartobs VALUES ('01', 'A001', 'IDI', 'ING', 'Hex bolt M6'), ('01', 'A002', 'IDI', 'ING', 'Lock nut M6');
INSERT INTO gaartcli VALUES ('01', '001', 'V', 100, 'A001', 'Tornillo cliente norte');
