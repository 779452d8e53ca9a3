/*
 * Process-wide settings read by the static database helpers.
 */
namespace I_G_ADO_Lib
{
    public class Sql_Connection_
    {
        public static string ConnectionString { get; set; }
        public static string KEY { get; set; }
    }
}
