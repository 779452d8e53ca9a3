/*
 * Runs parameterized SQL against the database named by the shared static connection string in
 * Sql_Connection_, and makes unique ids. GetCustomtable and ExecuteNonQuery each open their own
 * connection and build their command through Command. GetCustomlist reduces a table result to its
 * first column. The connection string must be set before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace I_G_ADO_Lib
{
    public class Getid
    {
        public static string ids()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }

        public static List<string> GetCustomlist(string query, List<SqlParameter> parameters)
        {
            List<string> lst = new List<string>();
            foreach (DataRow dr in GetCustomtable(query, parameters).Rows)
            {
                lst.Add(dr[0].ToString());
            }
            return lst;
        }

        public static DataTable GetCustomtable(string query, List<SqlParameter> parameters)
        {
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(Sql_Connection_.ConnectionString))
            using (SqlDataAdapter da = new SqlDataAdapter(Command(query, parameters, con)))
            {
                // Fill opens and closes the still-closed connection itself, so no Open call is
                // needed here.
                da.Fill(dt);
            }
            return dt;
        }

        public static int ExecuteNonQuery(string query, List<SqlParameter> parameters)
        {
            using (SqlConnection con = new SqlConnection(Sql_Connection_.ConnectionString))
            {
                con.Open();
                return Command(query, parameters, con).ExecuteNonQuery();
            }
        }

        private static SqlCommand Command(string query, List<SqlParameter> parameters, SqlConnection con)
        {
            SqlCommand cmd = new SqlCommand(query, con);
            if (parameters != null)
            {
                // A SqlParameter can belong to only one command's collection, so the same
                // parameter objects cannot be passed to a second call.
                cmd.Parameters.AddRange(parameters.ToArray());
            }
            return cmd;
        }
    }
}
