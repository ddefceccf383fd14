-- Stand-in for the Oracle server's ERP schema (see crear.sh): the tables the program reads, only
-- the columns it uses. Unquoted identifiers, so Oracle's upper-case names resolve.
CREATE VIEW dual AS SELECT 'X'::varchar AS dummy;

CREATE TABLE gaunitip (
    cod varchar(10) PRIMARY KEY,
    n_decim numeric(2)
);

-- Clients and suppliers, by group and TIP_VC (sale / purchase).
CREATE TABLE ggclipr (
    empgrupo_cod varchar(10), tip_vc varchar(2), cod integer, nombre varchar(100),
    rsocial_cod varchar(20), rsocial_opc varchar(10), rsocdir_fac varchar(10), rsocial_condi varchar(20),
    rsoccondi_def varchar(10), rsocvacnom_cod varchar(10), rsocdomic_cod varchar(10), rsocdir_env varchar(10),
    rsocdir_pag varchar(10), web varchar(100), riesgocon numeric(15,2), portes_pd varchar(1),
    albval_sn varchar(1), detaliva_sn varchar(1), tipfactalb integer, gvfacnivel_cod integer,
    autdoc_opc varchar(10), n_copfactu integer, n_copfaccli integer, calidad_sn varchar(1),
    f_alta date, f_baja date, ncodprove varchar(20), calificacion varchar(10), f_ult_ope date,
    ggmenvio_cod varchar(10), ggvehiculo_cod varchar(10), empgrupo_opc varchar(10), monedas_cod varchar(3),
    ggestado_cod varchar(10), central_tip_vc varchar(2), central_cod integer, emp_master varchar(10),
    gatariftip_def varchar(10), idiomas_cod varchar(3), gvagente_cod integer, usrnom_mod_rgo varchar(20),
    ggclipr_fac integer, gaunitip_pr varchar(10), factutipo_cod varchar(10), cfivalibro_cod varchar(10),
    ggalbtip_cod varchar(10), tr_viaopc varchar(10), ggfacagrup_cod varchar(10), rsocdir_cor varchar(10),
    PRIMARY KEY (empgrupo_cod, tip_vc, cod)
);

-- Agents linked to a client besides its own agent.
CREATE TABLE gvcliage (
    empgrupo_cod varchar(10), tip_vc varchar(2), cod integer, gvagente_cod integer
);

-- Agents; GGCLIPR_PROV is the agent's own record in GGCLIPR (group EMPGRUPO_OPC, TIP_VC_OPC).
CREATE TABLE gvagente (
    empgrupo_cod varchar(10), cod integer, nombre varchar(100), empgrupo_opc varchar(10),
    tip_vc_opc varchar(2), ggclipr_prov integer, liqcon_fc varchar(1), agente_jefe integer,
    pj_repjefe numeric(5,2), comentarios varchar(200), tip_vcap varchar(2), ggestado_cod varchar(10),
    usrnom_cod varchar(20), ggclatip_cod varchar(10), ggclasif_cod varchar(10), i_liqfija numeric(15,2),
    PRIMARY KEY (empgrupo_cod, cod)
);

-- Legal entities.
CREATE TABLE rsocial (
    cod varchar(20) PRIMARY KEY, nombre varchar(100)
);

-- Users of the ERP.
CREATE TABLE usrnom (
    cod varchar(20) PRIMARY KEY, password varchar(50), admin_sn varchar(1), nombre varchar(100),
    idiomas_cod varchar(3), cier_adm varchar(1), empgrupo_cod varchar(10), emp_cod varchar(10),
    recurso_sn varchar(1), tipo_ur varchar(10), e_mail varchar(100)
);

-- Client classifications: type GGCLATIP_COD, class GGCLASIF_COD and a free value.
CREATE TABLE ggcliclasi (
    empgrupo_cod varchar(10), tip_vc varchar(2), ggclipr_cod integer, ggclatip_cod varchar(20),
    ggclasif_cod varchar(20), valor varchar(100)
);

-- Languages, with the .NET culture name.
CREATE TABLE idiomas (
    cod varchar(3) PRIMARY KEY, culture varchar(10), descrip varchar(50)
);

-- Translations of column CAMPO of table TABLA for the row whose key values, joined with '|', are CLAVE.
CREATE TABLE traducciones (
    tabla varchar(30), campo varchar(30), idiomas_cod varchar(3), clave varchar(200), texto varchar(200)
);

-- Application parameters by group, company and TIP_VC.
CREATE TABLE b2b_param (
    empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), nombre varchar(50), valor varchar(200)
);

-- B2B credentials and their profiles.
CREATE TABLE b2b_usuarios (
    empgrupo_cod varchar(10), usuario varchar(50), password varchar(50), perfil varchar(20)
);

-- Menu entries visible per process, variant, user type and (optionally) user.
CREATE TABLE accesos_menu (
    proceso varchar(50), variante varchar(50), id_menu varchar(50), tipo_usu varchar(10), cod_usu varchar(20)
);

-- Articles, their observations (OBSTIP_COD per language) and classifications.
CREATE TABLE gaart (
    empgrupo_cod varchar(10), cod varchar(20), descrip varchar(100), f_alta date, f_baja date,
    PRIMARY KEY (empgrupo_cod, cod)
);

CREATE TABLE gaartobs (
    empgrupo_cod varchar(10), gaart_cod varchar(20), obstip_cod varchar(10), idiomas_cod varchar(3), texto varchar(200)
);

CREATE TABLE gaartclasi (
    empgrupo_cod varchar(10), gaart_cod varchar(20), ggclatip_cod varchar(20), ggclasif_cod varchar(20)
);

-- A client's own description of an article.
CREATE TABLE gaartcli (
    empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), ggclipr_cod integer,
    gaart_cod varchar(20), descrip varchar(100)
);

-- Document headers (offers, orders, delivery notes, invoices) and their series.
CREATE TABLE ggofecab (empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), ggofetip_cod varchar(10), ggclipr_cod integer, gvagente_cod integer);
CREATE TABLE ggpedcab (empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), ggpedtip_cod varchar(10), ggclipr_cod integer, gvagente_cod integer);
CREATE TABLE ggalbcab (empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), ggalbtip_cod varchar(10), ggclipr_cod integer, gvagente_cod integer);
CREATE TABLE facturas (emp_empgrupo_cod varchar(10), emp_cod varchar(10), tip_vc varchar(2), factutipo_cod varchar(10), ggclipr_cod integer, gvagente_cod integer);

CREATE TABLE ggofetip (empgrupo_cod varchar(10), tip_vc varchar(2), cod varchar(10), descrip varchar(100));
CREATE TABLE ggpedtip (empgrupo_cod varchar(10), tip_vc varchar(2), cod varchar(10), descrip varchar(100));
CREATE TABLE ggalbtip (empgrupo_cod varchar(10), tip_vc varchar(2), cod varchar(10), descrip varchar(100));
CREATE TABLE factutipo (tip_vc varchar(2), cod varchar(10), descrip varchar(100));
