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

-- Document series: offers OF1-OF4 (OFX excluded by parameter), orders, delivery notes, invoices.
INSERT INTO ggofetip VALUES ('01', 'V', 'OF1', 'Oferta serie 1'), ('01', 'V', 'OF2', 'Oferta serie 2'),
    ('01', 'V', 'OF3', 'Oferta serie 3'), ('01', 'V', 'OF4', 'Oferta serie 4'), ('01', 'V', 'OFX', 'Oferta interna');
INSERT INTO ggpedtip VALUES ('01', 'V', 'PE1', 'Pedido serie 1'), ('01', 'V', 'PE2', 'Pedido serie 2');
INSERT INTO ggalbtip VALUES ('01', 'V', 'AL1', 'Albarán serie 1');
INSERT INTO factutipo VALUES ('V', 'FA', 'Factura A'), ('V', 'FB', 'Factura B');
INSERT INTO traducciones VALUES
    ('GGOFETIP', 'DESCRIP', 'CAS', '01|V|OF1', 'Oferta serie 1'), ('GGOFETIP', 'DESCRIP', 'ING', '01|V|OF1', 'Offer series 1'),
    ('GGOFETIP', 'DESCRIP', 'CAS', '01|V|OF2', 'Oferta serie 2'), ('GGOFETIP', 'DESCRIP', 'ING', '01|V|OF3', 'Offer series 3'),
    ('GGOFETIP', 'DESCRIP', 'CAS', '01|V|OF4', 'Oferta serie 4'),
    ('GGPEDTIP', 'DESCRIP', 'CAS', '01|V|PE1', 'Pedido serie 1'), ('GGPEDTIP', 'DESCRIP', 'CAS', '01|V|PE2', 'Pedido serie 2'),
    ('GGALBTIP', 'DESCRIP', 'CAS', '01|V|AL1', 'Albarán serie 1'),
    ('FACTUTIPO', 'DESCRIP', 'CAS', 'V|FA', 'Factura A'), ('FACTUTIPO', 'DESCRIP', 'CAS', 'V|FB', 'Factura B');

-- Client 101 has no agent: its own documents; 102 is linked to agent 7 in GVCLIAGE; 100 is agent 7's.
INSERT INTO ggofecab VALUES ('01', '001', 'V', 'OF1', 101, NULL), ('01', '001', 'V', 'OF2', 101, NULL),
    ('01', '001', 'V', 'OFX', 101, NULL), ('01', '001', 'V', 'OF3', 100, 7), ('01', '001', 'V', 'OF4', 102, 8);
INSERT INTO ggpedcab VALUES ('01', '001', 'V', 'PE1', 101, NULL), ('01', '001', 'V', 'PE2', 100, 7);
INSERT INTO ggalbcab VALUES ('01', '001', 'V', 'AL1', 101, NULL);
INSERT INTO facturas VALUES ('01', '001', 'V', 'FA', 101, NULL), ('01', '001', 'V', 'FB', 101, NULL), ('01', '001', 'V', 'FA', 100, 7);

-- Display mode of the series (1: parameter lists, 2: documents) and the lists.
INSERT INTO b2b_param VALUES
    ('01', '001', 'V', 'B2B_SERIES_DOCUM', '2'),
    ('01', '001', 'V', 'B2B_OFER_VISUALIZAR', 'OF1,OF2,OF3'), ('01', '001', 'V', 'B2B_OFER_VISUALIZAR_EXC', 'OFX'),
    ('01', '001', 'V', 'B2B_PED_VISUALIZAR', 'PE1'), ('01', '001', 'V', 'B2B_ALB_VISUALIZAR', 'AL1'),
    ('01', '001', 'V', 'B2B_FAC_VISUALIZAR', 'FA,FB');
