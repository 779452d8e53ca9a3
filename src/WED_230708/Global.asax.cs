/*
 * Sets up the shared database library once, when the web application starts, before any request is
 * handled. It stores the "con" connection string from configuration and a key on the static
 * I_G_ADO_Lib.Sql_Connection_ settings. The other application and session handlers are empty.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using WED.App_Code;

namespace WED
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            try
            {
                I_G_ADO_Lib.Sql_Connection_.ConnectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
                I_G_ADO_Lib.Sql_Connection_.KEY = "<encryption-key>";
            }
            catch (Exception ex)
            {
                // If the "con" entry is missing, ToString on the null lookup throws. The error is
                // only logged, and startup continues without these settings.
                Common.WriteToLog(ex);
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
