-- Stand-in for the Oracle server's PL/SQL packages (see crear.sh): each package is a schema of the
-- same name, each function computes its result from the tables.
CREATE SCHEMA gaunitip_pkg;

CREATE FUNCTION gaunitip_pkg.dame_gaunitip_decimales(p_gaunitip text) RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT n_decim::integer FROM gaunitip WHERE cod = p_gaunitip
$$;

-- Translation of column p_campo of table p_tabla for the row with keys k1..: NULL when there is none.
CREATE SCHEMA sptraddatos_pkg;

CREATE FUNCTION sptraddatos_pkg.dame_traduc_campo(p_tabla text, p_campo text, p_idioma text, p_flag text,
    k1 text, k2 text, k3 text, k4 text, k5 text, k6 text, k7 text, k8 text, k9 text, k10 text) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT texto FROM traducciones
     WHERE upper(tabla) = upper(p_tabla) AND upper(campo) = upper(p_campo) AND idiomas_cod = p_idioma
       AND clave = array_to_string(ARRAY[NULLIF(k1, ''), NULLIF(k2, ''), NULLIF(k3, ''), NULLIF(k4, ''), NULLIF(k5, ''),
                                         NULLIF(k6, ''), NULLIF(k7, ''), NULLIF(k8, ''), NULLIF(k9, ''), NULLIF(k10, '')], '|')
$$;

CREATE FUNCTION sptraddatos_pkg.dame_traduc_campo_b2b(p_tabla text, p_campo text, p_idioma text, p_flag text,
    k1 text, k2 text, k3 text, k4 text, k5 text, k6 text, k7 text, k8 text, k9 text, k10 text, k11 text) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT sptraddatos_pkg.dame_traduc_campo(p_tabla, p_campo, p_idioma, p_flag, k1, k2, k3, k4, k5, k6, k7, k8, k9,
                                              array_to_string(ARRAY[NULLIF(k10, ''), NULLIF(k11, '')], '|'))
$$;

-- The article's description in a language: its observation of type p_obstip, else its own description.
CREATE SCHEMA cs_b2b_pkg;

CREATE FUNCTION cs_b2b_pkg.dame_articulo_idiomas(p_empgrupo_cod text, p_tipo text, p_gaart_cod text, p_obstip text,
    p_idiomas_cod text) RETURNS refcursor
LANGUAGE plpgsql AS $$
DECLARE v_cursor refcursor;
BEGIN
    OPEN v_cursor FOR
        SELECT coalesce((SELECT o.texto FROM gaartobs o
                          WHERE o.empgrupo_cod = a.empgrupo_cod AND o.gaart_cod = a.cod
                            AND o.obstip_cod = p_obstip AND o.idiomas_cod = p_idiomas_cod
                          LIMIT 1), a.descrip) AS descrip
          FROM gaart a
         WHERE a.empgrupo_cod = p_empgrupo_cod AND a.cod = p_gaart_cod;
    RETURN v_cursor;
END $$;

-- The client's own description of the article, else the article's.
CREATE SCHEMA cs_b2b_descart_pkg;

CREATE FUNCTION cs_b2b_descart_pkg.dame_descrip(p_empgrupo_cod text, p_emp_cod text, p_tip_vc text,
    p_ggclipr_cod integer, p_gaart_cod text) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT c.descrip FROM gaartcli c
                      WHERE c.empgrupo_cod = p_empgrupo_cod AND c.emp_cod = p_emp_cod AND c.tip_vc = p_tip_vc
                        AND c.ggclipr_cod = p_ggclipr_cod AND c.gaart_cod = p_gaart_cod
                      LIMIT 1),
                    (SELECT a.descrip FROM gaart a WHERE a.empgrupo_cod = p_empgrupo_cod AND a.cod = p_gaart_cod))
$$;

-- The profiles, comma-separated, of a B2B user and password of the group.
CREATE SCHEMA amc_b2b_pkg;

CREATE FUNCTION amc_b2b_pkg.dame_perfiles(p_empgrupo_cod text, p_usuario text, p_password text) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT string_agg(perfil, ',' ORDER BY perfil) FROM b2b_usuarios
     WHERE empgrupo_cod = p_empgrupo_cod AND upper(usuario) = p_usuario AND upper(password) = p_password
$$;
