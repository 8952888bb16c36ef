/*
 * Wraps WhereClauseBuilder to turn an expression into where-clause text in SqlResult and a list of
 * SqlParameter objects. Parameters with non-null values become SqlParameters. Null-valued ones are
 * dropped, and their '=' and '<>' tests in the text become IS NULL and IS NOT NULL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Linq;
using System.Linq.Expressions;
using WhereClauses;

namespace cyvavo.orm
{
    public class LambdaToSql
    {
        public string SqlResult { get; set; }

        public List<SqlParameter> Parameters { get; set; }
        public LambdaToSql()
        {
            Parameters = new List<SqlParameter>();
        }

        public LambdaToSql(Expression exp, List<SqlParameter> parameters = null)
        {
            // The list passed in is kept and appended to, so the caller sees the new parameters in
            // it.
            Parameters = parameters ?? new List<SqlParameter>();

            Parse(exp);
        }

        public string Parse(Expression exp)
        {
            WhereClauseBuilder generator = new WhereClauseBuilder();
            // Numbering starts at the list's count, so after two earlier parameters the first new
            // name uses 2.
            generator.SetParameterOffset(Parameters.Count);
            generator.Translate(exp);
            SqlResult = generator.JoinOperands();

            foreach (DictionaryEntry item in generator.GetParameters())
            {
                if (item.Value == null)
                {
                    // The match is the whole comparison "(column = name)" or "(column <> name)",
                    // closed by its parenthesis. That way a name ending in 1 is not matched inside
                    // one ending in 10.
                    string pattern = @"\([^()=<>]*(=|<>)\s*" + item.Key.ToString() + @"\s*\)";
                    MatchCollection ms = Regex.Matches(SqlResult, pattern);
                    foreach (var m in ms)
                    {
                        string str = "";
                        string replacement = "";
                        if (m.ToString().IndexOf("=") > -1)
                        {
                            // For "(Name = N)", where N is the null parameter's name, the text
                            // before '=' is "(Name ". Trimming gives "(Name", and removing its
                            // first character gives "Name", so the match becomes "Name IS NULL".
                            str = Regex.Split(m.ToString(), "=")[0].Trim().Remove(0, 1);
                            replacement = "IS NULL";
                        }
                        else if (m.ToString().IndexOf("<>") > -1)
                        {
                            str = Regex.Split(m.ToString(), "<>")[0].Trim().Remove(0, 1);
                            replacement = "IS NOT NULL";
                        }

                        // Replace changes every occurrence of the matched text, including repeats
                        // of the same comparison.
                        SqlResult = SqlResult.Replace(m.ToString(), string.Format("{0} {1}", str, replacement));
                    }
                }
                else
                {
                    Parameters.Add(new SqlParameter(item.Key.ToString(), item.Value));
                }
            }
            return SqlResult;
        }
    }
}
