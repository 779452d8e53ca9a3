/*
 * Drives the site's log writers inside a fake HttpContext whose application folder is a fresh
 * temporary directory, then reads the log files they produced. Log.txt at the folder root collects
 * exception logs from Global, Common and EmailSender, while Common.WriteLog writes to
 * Log/ErrorLog.txt.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using WED.App_Code;
using Xunit;

namespace WED.Tests
{
    // The log writers in a request for Quiz.aspx whose site folder is a new temporary one.
    public class LogTests
    {
        class SiteRequest : SimpleWorkerRequest
        {
            readonly string folder;

            public SiteRequest(string folder) : base("/", folder, "Quiz.aspx", "", TextWriter.Null)
            {
                this.folder = folder;
            }

            public override string MapPath(string virtualPath)
            {
                // Maps every virtual path onto the temporary folder, so the log writers never
                // touch the real site.
                return Path.Combine(folder, virtualPath.TrimStart('/'));
            }
        }

        readonly string folder = Path.Combine(Path.GetTempPath(), "wed" + Guid.NewGuid().ToString("N"));

        public LogTests()
        {
            // Creates the Log subfolder that holds ErrorLog.txt.
            Directory.CreateDirectory(Path.Combine(folder, "Log"));
            // These AppDomain entries make the hosting layer treat the temporary folder as the
            // application root at path /.
            AppDomain.CurrentDomain.SetData(".appPath", folder + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new SiteRequest(folder));
        }

        [Fact]
        public void StartWithoutTheConnectionStringLogsTheFailure()
        {
            // Application_Start is a non-public instance handler, so it is called through
            // reflection with a null sender.
            typeof(Global).GetMethod("Application_Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Global(), new object[] { null, EventArgs.Empty });

            Assert.Contains("Error Message :Object reference not set", File.ReadAllText(Path.Combine(folder, "Log.txt")));
        }

        [Fact]
        public void ErrorsAreAppendedToTheSiteLogs()
        {
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // WriteLog records the session's USERNAME, which is why a session is attached first.
            HttpContext.Current.Session["USERNAME"] = "tester";

            Common.WriteToLog(new Exception("first"));
            EmailSender.WriteToLog(new Exception("second"));
            Common.WriteLog("third");

            string log = File.ReadAllText(Path.Combine(folder, "Log.txt"));
            Assert.True(log.IndexOf("Error Message :first") < log.IndexOf("Error Message :second"));
            Assert.Contains("third || Error For: tester", File.ReadAllText(Path.Combine(folder, "Log", "ErrorLog.txt")));
        }
    }
}
