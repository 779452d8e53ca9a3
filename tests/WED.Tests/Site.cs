/*
 * Test helpers that reach the running site from outside. Site locates the repository root, reads
 * the site's connection string from its Web.config, and queries the database through the shared
 * Getid helpers. QuizPage fetches and posts Quiz.aspx over HTTP. WaitForMail polls the maildir
 * until a mail to the recipient exists and Maillog has a row for it, so tests can assert on both.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using I_G_ADO_Lib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WED.Tests
{
    // The site as start.sh runs it: its folder, its database (through the SQL Server stand-in) and the maildir of its SMTP server.
    public static class Site
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public static readonly string Folder = Path.Combine(Root, "src", "WED_230708");

        /// <summary>
        /// Single throws unless Web.config has exactly one add element named con.
        /// </summary>
        static readonly string ConnectionString = XDocument.Load(Path.Combine(Folder, "Web.config")).Descendants("add")
            .Single(e => (string)e.Attribute("name") == "con").Attribute("connectionString").Value;

        public static void Connect()
        {
            Sql_Connection_.ConnectionString = ConnectionString;
        }

        static string FindRoot(string dir)
        {
            // Walks up from the test output folder until it finds a directory holding start.sh.
            return File.Exists(Path.Combine(dir, "start.sh")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        public static List<string> Query(string query, string value)
        {
            // Connect runs before every query, so the helpers use the site's database even if
            // another value was set earlier.
            Connect();
            return Getid.GetCustomlist(query, new List<SqlParameter> { new SqlParameter("@value", value) });
        }

        public static string NewEmail()
        {
            // A fresh GUID per address keeps each test's Quiz rows, Maillog rows and mails apart.
            return "t" + Getid.ids() + "@example.com";
        }

        public static string WaitForMail(string recipient)
        {
            // Makes up to 100 tries 200 ms apart, about 20 seconds, before giving up.
            for (int i = 0; i < 100; i++)
            {
                string dir = Path.Combine(Root, ".run", "mail", "new");
                string mail = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).FirstOrDefault(m => m.Contains("To: " + recipient)) : null;
                // The Maillog row is required too, so callers can read the logged STATUS right
                // away.
                if (mail != null && Query("select STATUS from Maillog where Recipient=@value", recipient).Count > 0)
                {
                    return mail;
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("no mail to " + recipient);
        }
    }

    // Quiz.aspx as a browser posts it: the hidden fields of the last answer carried over, the Wizard's buttons by name.
    public class QuizPage
    {
        const string Url = "http://localhost:8080/Quiz.aspx";
        public string Html;
        public readonly NameValueCollection Fields = new NameValueCollection();

        public QuizPage(string email)
        {
            Html = new WebClient().DownloadString(Url);
            Fields["txtEntity"] = "Acme";
            Fields["txtPointOfContact"] = "Jo & Co";
            Fields["txtCompanyEmail"] = email;
            Fields["txtCountryCode"] = "+44";
            Fields["txtCompanyContact"] = "7700900123";
        }

        public string Text(string id)
        {
            return Regex.Match(Html, "<span id=\"" + id + "\">(.*?)</span>").Groups[1].Value;
        }

        public void Click(string button)
        {
            NameValueCollection form = new NameValueCollection(Fields);
            // Copies the ASP.NET hidden fields, such as view state, from the last response so the
            // server restores the Wizard's state.
            foreach (Match m in Regex.Matches(Html, "type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value] = m.Groups[2].Value;
            }
            // The button's full name is looked up in the page by its suffix, for example one
            // ending in $NextButton under Wizard1, and posted so the server raises that click.
            form[Regex.Match(Html, "name=\"(Wizard1\\$\\w+\\$\\w*" + button + ")\"").Groups[1].Value] = button;
            Html = Encoding.UTF8.GetString(new WebClient().UploadValues(Url, form));
        }

        // Answers step n with n % 3 and moves on; the score of all 22 steps is 22.
        public void Finish()
        {
            for (int n = 1; n <= 22; n++)
            {
                Fields["Wizard1$Q" + n] = (n % 3).ToString();
                Click(n < 22 ? "NextButton" : "FinishButton");
                // The answer is removed after posting because the next step no longer shows that
                // question.
                Fields.Remove("Wizard1$Q" + n);
            }
        }
    }
}
