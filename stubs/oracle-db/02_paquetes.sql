-- Stand-in for the Oracle server's PL/SQL packages (see crear.sh): each package is a schema of the
-- same name, each function computes its result from the tables.
CREATE SCHEMA gaunitip_pkg;

CREATE FUNCTION gaunitip_pkg.dame_gaunitip_decimales(p_gaunitip text) RETURNS integer
LANGUAGE sql STABLE AS $$
    SELECT n_decim::integer FROM gaunitip WHERE cod = p_gaunitip
$$;
