/*
 * Rewrites a command that uses @name placeholders into one that uses positional ? markers. A regex
 * walks the command text left to right. Each placeholder that names an existing parameter is
 * replaced by ? and gets a fresh copy of that parameter appended to a list, so the list order
 * follows the marker order. The command's parameter collection is then replaced by that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dalrazo.B2B.BaseController.Bd.OleDb
{
    public static class OleDbCommandExtensions
    {
        public static void ConvertNamedParametersToPositionalParameters(IDbCommand command)
        {
            var newParameters = new List<IDbDataParameter>();
            // The pattern @\w* also matches a lone @ and takes the longest run of word characters,
            // so @idx is looked up whole and never read as @id followed by x.
            command.CommandText = Regex.Replace(command.CommandText, @"(@\w*)", match =>
                                                                  {
                                                                      var p = command.Parameters.OfType<IDbDataParameter>()
                                                                                     .FirstOrDefault(a => "@" + a.ParameterName == match.Groups[1].Value);
                                                                      // A marker with no matching parameter (a literal
                                                                      // such as an e-mail address, "@@", a lone "@") is
                                                                      // left as it is.
                                                                      if (p != null)
                                                                      {
                                                                          // Each occurrence gets its own copy, even when a
                                                                          // name is used twice: "a=@x or b=@x" becomes "a=? or
                                                                          // b=?" with @parameter0 and @parameter1 both holding
                                                                          // x's value. Taking Count before Add makes the
                                                                          // suffix zero-based.
                                                                          var count = newParameters.Count;
                                                                          var np = command.CreateParameter();
                                                                          np.ParameterName = "@parameter" + count;
                                                                          np.Direction = p.Direction;
                                                                          np.DbType = p.DbType;
                                                                          np.Size = p.Size;
                                                                          np.Scale = p.Scale;
                                                                          np.Precision = p.Precision;
                                                                          np.Value = p.Value;
                                                                          newParameters.Add(np);
                                                                      }

                                                                      return p != null ? "?" : match.Value;
                                                                  });

            // The collection is cleared only after the replace, because the lookup above reads the
            // original parameters.
            command.Parameters.Clear();
            foreach (IDbDataParameter p in newParameters)
                command.Parameters.Add(p);
        }
    }
}
