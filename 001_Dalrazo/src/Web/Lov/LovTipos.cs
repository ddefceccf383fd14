/*
 * Implements the parts of the fluent LOV definition and turns a finished definition plus data into
 * a LovViewResult. Each part reports its kind through Tipo and its predecessor through Anterior,
 * so a definition is a singly linked list running from the last part back to the first. LovView
 * walks that list to rebuild the columns in declaration order and to take the id selector. It
 * filters the values with an Oracle LIKE-style matcher applied to every column and hands the
 * remaining values to Lov<T> for paging. CrearColumna resolves each column's own chain in the same
 * backward way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dalrazo.Web.Lov
{
    /// <summary>
    /// Column part that holds the function reading the column's value from a model.
    /// </summary>
    internal class DefinicionColumnaSelector<T> : IParteDefinicionColumna<T>
    {
        public DefinicionColumnaSelector(IParteDefinicionColumna<T> p_anterior, Func<T, Object> p_func)
        {
            this.Anterior = p_anterior;
            this.Func = p_func;
        }

        #region IParteDefinicionColumna<T> Members

        public TipoParteDefinicionColumna Tipo
        {
            get
            {
                return TipoParteDefinicionColumna.Selector;
            }
        }

        public IParteDefinicionColumna<T> Anterior { get; private set; }
        public Func<T, Object> Func { get; private set; }

        #endregion
    }

    /// <summary>
    /// Column part that holds the column's title text.
    /// </summary>
    internal class DefinicionColumnaTitulo<T> : IParteDefinicionColumna<T>
    {
        public DefinicionColumnaTitulo(IParteDefinicionColumna<T> p_anterior, String p_texto)
        {
            Anterior = p_anterior;
            Texto = p_texto;
        }

        #region IParteDefinicionColumna<T> Members

        public TipoParteDefinicionColumna Tipo
        {
            get
            {
                return TipoParteDefinicionColumna.Titulo;
            }
        }

        public IParteDefinicionColumna<T> Anterior { get; private set; }
        public String Texto { get; private set; }

        #endregion
    }

    /// <summary>
    /// LOV-level title part; LovView accepts it but does not use its text.
    /// </summary>
    internal class TituloLov<T> : IParteDefinicionLov<T>
    {
        public TituloLov(IParteDefinicionLov<T> p_anterior, String p_texto)
        {
            Anterior = p_anterior;
            Texto = p_texto;
        }

        #region IParteDefinicionLov Members

        public TipoParteDefinicionLov Tipo
        {
            get
            {
                return TipoParteDefinicionLov.Titulo;
            }
        }

        public IParteDefinicionLov<T> Anterior { get; private set; }
        public String Texto { get; private set; }

        #endregion
    }

    /// <summary>
    /// A whole column inside the LOV chain; Definicion is the column's own chain of parts.
    /// </summary>
    internal class ColumnaLov<T> : IParteDefinicionLov<T>
    {
        #region Miembros de IParteDefinicionLov<T>

        public TipoParteDefinicionLov Tipo
        {
            get
            {
                return TipoParteDefinicionLov.Columna;
            }
        }
        
        public IParteDefinicionLov<T> Anterior { get; private set; }

        public IParteDefinicionColumna<T> Definicion { get; private set; }

        #endregion

        public ColumnaLov(IParteDefinicionLov<T> p_anterior, IParteDefinicionColumna<T> p_definicion)
        {
            Anterior = p_anterior;
            Definicion = p_definicion;
        }
    }

    /// <summary>
    /// Final part of a definition. Its constructor is internal, so outside this assembly it is only
    /// created through UtilidadesLov.Id.
    /// </summary>
    public class IdFilaLov<T> : IParteDefinicionLov<T>
    {
        public TipoParteDefinicionLov Tipo
        {
            get
            {
                return TipoParteDefinicionLov.SelectorIdFila;
            }
        }

        public IParteDefinicionLov<T> Anterior { get; private set; }

        public Func<T, Object> Selector { get; private set; }

        internal IdFilaLov(IParteDefinicionLov<T> p_anterior, Func<T, Object> p_selector)
        {
            Anterior = p_anterior;
            Selector = p_selector;
        }

        /// <summary>
        /// Walks from this part back to the first one. Columns are added at the front of the list,
        /// so the result keeps declaration order, and a part of unknown kind throws
        /// InvalidOperationException. An ObtenerLov request gets no rows and the "=Lov" view. The
        /// highlighted row is capped at FilasPorPagina, so asking for row 50 with 20 rows per page
        /// highlights row 20.
        /// </summary>
        public LovViewResult<T> LovView(CriteriosLov p_criterios, IEnumerable<T> p_valores)
        {
            LinkedList<Columna<T>> v_columnas = new LinkedList<Columna<T>>();
            Func<T, Object> v_selector = null;
            for (IParteDefinicionLov<T> v_definicion = this; v_definicion != null; v_definicion = v_definicion.Anterior)
            {
                switch (v_definicion.Tipo)
                {
                    case TipoParteDefinicionLov.Titulo:
                        var v_parte_titulo = ((TituloLov<T>)v_definicion);
                        // Nada que hacer
                        break;

                    case TipoParteDefinicionLov.Columna:
                        var v_parte_columna = ((ColumnaLov<T>)v_definicion);
                        var v_columna = CrearColumna(v_parte_columna.Definicion);
                        v_columnas.AddFirst(v_columna);
                        break;

                    case TipoParteDefinicionLov.SelectorIdFila:
                        var v_parte_id_fila = ((IdFilaLov<T>)v_definicion);
                        v_selector = v_parte_id_fila.Selector;
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }

            IEnumerable<T> v_clientes_elegidos;
            if (p_criterios.Opcion == Opcion.ObtenerPagina)
            {
                bool mostrarTodos = string.IsNullOrEmpty(p_criterios.Busqueda) || p_criterios.Busqueda == "%";
                // An empty search or "%" keeps every value, but only when there is at least one
                // column. Otherwise a value is kept if any column's text matches "%search%":
                // search "ana" becomes "%ana%", which matches "Mariana". Null column values
                // compare as "".
                v_clientes_elegidos = p_valores.Where(p_cliente => mostrarTodos ? v_columnas.Any() : v_columnas.Any(p_columna => OracleLike(Convert.ToString(p_columna.Selector(p_cliente)) ?? "", "%" + p_criterios.Busqueda + "%"))).ToArray();
            }
            else
            {
                v_clientes_elegidos = Enumerable.Empty<T>();
            }

            // The view name only depends on the option: "=Lov" for the LOV itself and "=Pagina"
            // for a page of rows.
            var v_vista = p_criterios.Opcion == Opcion.ObtenerLov ? "=Lov" : "=Pagina";

            return new LovViewResult<T>(
                new Lov<T>(
                    p_criterios.Busqueda,
                    v_columnas.ToArray(),
                    v_clientes_elegidos.ToArray(),
                    LovViewResult<T>.FilasPorPagina,
                    p_criterios.Pagina,
                    Math.Min(p_criterios.Fila, LovViewResult<T>.FilasPorPagina),
                    v_selector,
                    v_vista));
        }

        /// <summary>
        /// Filtrado de datos solicitada en la invocación del método
        /// </summary>
        public LovViewResult<T> LovView(CriteriosLov p_criterios, IEnumerable<T> p_valores, Boolean filtrar)
        {
            // Builds columns and the id selector exactly as the two-argument overload does.
            LinkedList<Columna<T>> v_columnas = new LinkedList<Columna<T>>();
            Func<T, Object> v_selector = null;
            for (IParteDefinicionLov<T> v_definicion = this; v_definicion != null; v_definicion = v_definicion.Anterior)
            {
                switch (v_definicion.Tipo)
                {
                    case TipoParteDefinicionLov.Titulo:
                        var v_parte_titulo = ((TituloLov<T>)v_definicion);
                        // Nada que hacer
                        break;

                    case TipoParteDefinicionLov.Columna:
                        var v_parte_columna = ((ColumnaLov<T>)v_definicion);
                        var v_columna = CrearColumna(v_parte_columna.Definicion);
                        v_columnas.AddFirst(v_columna);
                        break;

                    case TipoParteDefinicionLov.SelectorIdFila:
                        var v_parte_id_fila = ((IdFilaLov<T>)v_definicion);
                        v_selector = v_parte_id_fila.Selector;
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }

            IEnumerable<T> v_clientes_elegidos;
            if (p_criterios.Opcion == Opcion.ObtenerPagina)
            {
                // With filtrar false, a page request keeps every value as given and ignores the
                // search text; with true it filters exactly like the two-argument overload.
                if (filtrar == true)
                {
                    bool mostrarTodos = string.IsNullOrEmpty(p_criterios.Busqueda) || p_criterios.Busqueda == "%";
                    v_clientes_elegidos = p_valores.Where(p_cliente => mostrarTodos ? v_columnas.Any() : v_columnas.Any(p_columna => OracleLike(Convert.ToString(p_columna.Selector(p_cliente)) ?? "", "%" + p_criterios.Busqueda + "%"))).ToArray();
                }
                else
                {
                    v_clientes_elegidos = p_valores.ToArray();
                }
            }
            else
            {
                v_clientes_elegidos = Enumerable.Empty<T>();
            }

            var v_vista = p_criterios.Opcion == Opcion.ObtenerLov ? "=Lov" : "=Pagina";

            return new LovViewResult<T>(
                new Lov<T>(
                    p_criterios.Busqueda,
                    v_columnas.ToArray(),
                    v_clientes_elegidos.ToArray(),
                    LovViewResult<T>.FilasPorPagina,
                    p_criterios.Pagina,
                    Math.Min(p_criterios.Fila, LovViewResult<T>.FilasPorPagina),
                    v_selector,
                    v_vista));
        }

        #region Métodos privados

        /// <summary>
        /// Walks the column chain from the newest part backwards, and each Selector or Titulo
        /// overwrites the last one found, so the earliest declared part wins. A chain without a
        /// title gives "" and a chain without a selector gives a null selector.
        /// </summary>
        private static Columna<T0> CrearColumna<T0>(IParteDefinicionColumna<T0> p_definicion)
        {
            String v_titulo = "";
            Func<T0, Object> v_selector = null;
            for (var v_parte = p_definicion; v_parte != null; v_parte = v_parte.Anterior)
            {
                switch (v_parte.Tipo)
                {
                    case TipoParteDefinicionColumna.Selector:
                        var v_parte_selector = ((DefinicionColumnaSelector<T0>)v_parte);
                        v_selector = v_parte_selector.Func;
                        break;

                    case TipoParteDefinicionColumna.Titulo:
                        var v_parte_titulo = ((DefinicionColumnaTitulo<T0>)v_parte);
                        v_titulo = v_parte_titulo.Texto;
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }

            return new Columna<T0>(v_titulo, v_selector);
        }

        /// <summary>
        /// Compares two characters without regard to case under the current culture, through
        /// one-character strings.
        /// </summary>
        private static bool Iguales(Char a, Char b)
        {
            return String.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Matches like SQL LIKE: '%' stands for any run of characters, including none, '_' stands
        /// for exactly one, and there is no escape character. The method walks pinned char pointers
        /// and stops on the '\0' that .NET stores after every string's characters. A null text is
        /// matched as "".
        /// </summary>
        private static unsafe Boolean OracleLike(String texto, String patron)
        {
            if (texto == null) texto = "";
            fixed (char* p_texto_orig = texto, p_patron_orig = patron)
            {
                char* p_texto = p_texto_orig;
                char* p_patron = p_patron_orig;

                // se recorre el patron ([PATRON]) comprobando que el texto ([TEXTO]) hace "match" con él
                while (*p_patron != 0)
                {
                    if (*p_patron == '%')
                    {
                        // varios '%' seguidos equivalen a uno solo
                        while (*p_patron == '%')
                        {
                            p_patron++;
                        }

                        // el patron acaba en '%', hay match con el resto del texto
                        if (*p_patron == 0)
                        {
                            return true;
                        }

                        // avanzar [TEXTO] hasta el primer carácter que coincida con el siguiente de [PATRON]
                        while (*p_texto != 0 && !Iguales(*p_patron, *p_texto))
                        {
                            p_texto++;
                        }

                        if (*p_texto == 0)
                        {
                            return false;
                        }

                        // Remembers where this attempt started, so a failed partial match can
                        // retry one text character further on.
                        char* p_texto_inicio = p_texto;
                        char* p_patron_inicio = p_patron;

                        // Consumes the literal run up to the next '%' or the end of the pattern;
                        // '_' accepts any text character here.
                        while (*p_texto != 0
                               && *p_patron != 0
                               && *p_patron != '%'
                               && (Iguales(*p_patron, *p_texto) || *p_patron == '_'))
                        {
                            p_texto++;
                            p_patron++;
                        }

                        // No quedan caracteres ni en el texto ni en el patron y es un match
                        if (*p_texto == 0 && *p_patron == 0)
                        {
                            return true;
                        }

                        // si [PATRON] no ha llegado a '%', se vuelve a buscar desde el carácter siguiente de [TEXTO]
                        if (*p_patron != '%')
                        {
                            p_texto = p_texto_inicio + 1;
                            // Moves the pattern back to the last '%' so the outer loop enters the
                            // '%' branch again. Example: text "aab" with pattern "%ab" first tries
                            // index 0 and fails on 'a' against 'b', then retries from index 1 and
                            // matches "ab".
                            p_patron = p_patron_inicio - 1;
                        }
                    }
                    else
                    {
                        // Outside '%' handling, characters must match in place, with '_' accepting
                        // any one character.
                        if (*p_patron != '_' && !Iguales(*p_patron, *p_texto))
                        {
                            return false;
                        }
                        p_texto++;
                        p_patron++;
                    }
                }

                // The pattern ended without a trailing '%', so the text must be used up as well:
                // "abc" matches "a_c", while "abcd" does not.
                return *p_texto == '\0';
            }
        }

        #endregion
    }
}
