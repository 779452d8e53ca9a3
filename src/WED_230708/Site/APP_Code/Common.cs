/*
 * Holds static user and role values and two file loggers. The static properties belong to the
 * application, so every request and user sees and overwrites the same values. WriteToLog appends
 * an exception's details to Log.txt in the site root. WriteLog appends a timestamped message,
 * tagged with the session's USERNAME, to Log/ErrorLog.txt. Both swallow every failure, so logging
 * never throws to the caller.
 */
using System;
using System.Web;

namespace WED.App_Code
{
    public class Common
    {
        private static string _UserId;
        private static string _Roleid;
        private static string _RoleName;

        public static string RoleName
        {
            get { return _RoleName; }
            set { _RoleName = value; }
        }

        public static string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        public static string Roleid
        {
            get { return _Roleid; }
            set { _Roleid = value; }
        }

        public static void WriteToLog(Exception ex)
        {
            try
            {
                string filePath = "~/Log.txt";
                // MapPath goes through HttpContext.Current, which is null outside a request, such
                // as on a background thread. There the call throws, and the catch drops the entry.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(HttpContext.Current.Server.MapPath(filePath), true))
                {
                    writer.WriteLine(" ");
                    writer.WriteLine(DateTime.Now.ToString());
                    writer.WriteLine(string.Format("Error !!!!", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt")));
                    writer.WriteLine("Error Message :" + ex.Message + " Error Data :" + ex.Data + " Inner Exception : " + ex.InnerException + " Source : " + ex.Source + " StackTrace : " + ex.StackTrace + " TargetSite : " + ex.TargetSite);
                    writer.Close();
                }
            }
            catch (Exception rr)
            {

            }
        }

        public static void WriteLog(string message)
        {
            try
            {
                // Needs a current request with session state. Without one the lookup throws, and
                // the message is lost in the empty catch.
                message = message + " || Error For: " + HttpContext.Current.Session["USERNAME"];
                // If the Log folder does not exist, the StreamWriter constructor throws and
                // nothing is written.
                System.IO.StreamWriter writer = new System.IO.StreamWriter(HttpContext.Current.Request.MapPath("~/Log/ErrorLog.txt"), true);
                writer.WriteLine("<" + DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToLongTimeString() + ">" + message);
                writer.Close();
                writer = null;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
