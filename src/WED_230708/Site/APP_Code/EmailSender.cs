/*
 * Sends HTML email over SMTP and records each attempt in the Maillog table. Settings are loaded
 * lazily from the ApplicationConfiguration table into static properties. The two sendemail
 * overloads build a client and message, send it, and in a finally insert a log row flagged 'Y' on
 * success or 'N' on failure. Resendr resends a message and sets an existing row's status to 'Y'.
 * loadtemplete reads a subject and body by title from the email table. Send failures are written
 * to Log.txt rather than thrown, so callers that fire these methods through BeginInvoke never see
 * them.
 */
using I_G_ADO_Lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.IO;
using System.Security.Policy;

namespace WED.App_Code
{
    public class EmailSender
    {
        /// <summary>
        /// The delegate signatures match the sendemail overloads and Resendr, so callers can wrap
        /// them and run them with BeginInvoke.
        /// </summary>
        public delegate void sendmail(string recipient, string subject, string body, string[] CC, string[] BCC);
        public delegate void Resender(string id, string recipient, string subject, string body, string[] CC, string[] BCC);
        public delegate void sendmailattach(string recipient, string subject, string body, string[] CC, string[] BCC, bool isAttachment, string Path);

        /// <summary>
        /// Static settings shared by all requests. LoadEmailSetting fills them whenever SenderEmail
        /// is null, empty or whitespace.
        /// </summary>
        public static String SenderEmail { get; set; }
        public static String SenderPassword { get; set; }
        public static String SenderPort { get; set; }
        public static String SMTPHost { get; set; }
        public static String DisplayName { get; set; }
        public static String SSL { get; set; }
        /// <summary>
        /// Serializes the check-and-load, so concurrent first sends cannot load the settings at the
        /// same time. Once SenderEmail is set, later calls skip the load.
        /// </summary>
        private static readonly object SettingLock = new object();

        /// <summary>
        /// Builds a fresh log id on every call. Null texts become "", because a SqlParameter whose
        /// Value is null is sent as not supplied. MailDate is stored as text with day, abbreviated
        /// month name and four-digit year, and no time.
        /// </summary>
        private static List<SqlParameter> MailLogParameters(string recipient, string subject, string body)
        {
            return new List<SqlParameter>
            {
                new SqlParameter{ParameterName = "@MaillogID",Value="EML" + Getid.ids()},
                new SqlParameter{ParameterName = "@Recipient",Value=recipient ?? ""},
                new SqlParameter{ParameterName = "@Subject",Value=subject ?? ""},
                new SqlParameter{ParameterName = "@Body",Value=body ?? ""},
                new SqlParameter{ParameterName = "@MailDate",Value=DateTime.Now.ToString("dd-MMM-yyyy")},
            };
        }

        public static void sendemail(string recipient, string subject, string body, string[] CC, string[] BCC)
        {
            try
            {
                // If the load throws, only the outer catch runs: the error is logged and no
                // Maillog row is written.
                lock (SettingLock) { if (String.IsNullOrWhiteSpace(SenderEmail)) { LoadEmailSetting(); } }
                string Query = "";
                List<SqlParameter> lstp = null;
                try
                {
                    SmtpClient smtpClient = new SmtpClient();
                    smtpClient.Host = SMTPHost;
                    // A setting row that is missing leaves its property null. A null or
                    // non-numeric port here, or a null SSL value below, throws inside the inner
                    // try, so the attempt is logged with 'N'.
                    smtpClient.Port = int.Parse(SenderPort);
                    smtpClient.Credentials = new NetworkCredential(SenderEmail, SenderPassword);
                    // Only "yes", in any letter case, turns SSL on. Any other value, such as
                    // "true", leaves it off.
                    if (SSL.ToLower() == "yes")
                    {
                        smtpClient.EnableSsl = true;
                    }
                    else
                    {
                        smtpClient.EnableSsl = false;
                    }

                    MailMessage mailMessage = new MailMessage();
                    mailMessage.From = new MailAddress(SenderEmail, DisplayName);
                    // A null, empty or malformed recipient throws here, before anything is sent,
                    // and the attempt is logged with 'N'.
                    mailMessage.To.Add(recipient);

                    if (CC != null)
                    {
                        foreach (string cc in CC)
                        {
                            mailMessage.CC.Add(cc);
                        }
                    }
                    if (BCC != null)
                    {
                        foreach (string bcc in BCC)
                        {
                            mailMessage.Bcc.Add(bcc);
                        }
                    }
                    mailMessage.Subject = subject;
                    mailMessage.IsBodyHtml = true;
                    mailMessage.Body = body;
                    smtpClient.Send(mailMessage); mailMessage = null;
                    // Reached only after Send returns without error. The VALUES list is
                    // positional, so it must follow the Maillog column order, ending with the sent
                    // flag and the constant 'Active'.
                    Query = "insert into  Maillog values(@MaillogID,@Recipient,@Subject,@Body,@MailDate,'Y','Active')";
                    lstp = MailLogParameters(recipient, subject, body);
                    WriteToLog("mail send");
                }
                catch (Exception ex)
                {
                    Query = "insert into  Maillog values(@MaillogID,@Recipient,@Subject,@Body,@MailDate,'N','Active')";
                    lstp = MailLogParameters(recipient, subject, body);
                    WriteToLog(ex);
                }
                finally
                {
                    // Runs after either branch, so every attempt that gets past the settings load
                    // leaves exactly one row. If this insert throws, the outer catch logs the
                    // error.
                    Getid.ExecuteNonQuery(Query, lstp);
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
            }
        }
        /// <summary>
        /// Works like the overload above, but can attach the file at Path when isAttachment is
        /// true. A missing or unreadable file throws while the attachment is built, and the attempt
        /// is logged with 'N'.
        /// </summary>
        public static void sendemail(string recipient, string subject, string body, string[] CC, string[] BCC,bool isAttachment, string Path)
        {
            try
            {
                lock (SettingLock) { if (String.IsNullOrWhiteSpace(SenderEmail)) { LoadEmailSetting(); } }
                string Query = "";
                List<SqlParameter> lstp = null;
                try
                {
                    SmtpClient smtpClient = new SmtpClient();
                    smtpClient.Host = SMTPHost;
                    smtpClient.Port = int.Parse(SenderPort);
                    smtpClient.Credentials = new NetworkCredential(SenderEmail, SenderPassword);
                    if (SSL.ToLower() == "yes")
                    {
                        smtpClient.EnableSsl = true;
                    }
                    else
                    {
                        smtpClient.EnableSsl = false;
                    }

                    MailMessage mailMessage = new MailMessage();
                    mailMessage.From = new MailAddress(SenderEmail, DisplayName);
                    mailMessage.To.Add(recipient);

                    if (CC != null)
                    {
                        foreach (string cc in CC)
                        {
                            mailMessage.CC.Add(cc);
                        }
                    }
                    if (BCC != null)
                    {
                        foreach (string bcc in BCC)
                        {
                            mailMessage.Bcc.Add(bcc);
                        }
                    }
                    mailMessage.Subject = subject;
                    mailMessage.IsBodyHtml = true;
                    mailMessage.Body = body;
                    if(isAttachment)
                    {
                        mailMessage.Attachments.Add(new Attachment(Path));
                    }    
                    smtpClient.Send(mailMessage); mailMessage = null;
                    Query = "insert into  Maillog values(@MaillogID,@Recipient,@Subject,@Body,@MailDate,'Y','Active')";
                    lstp = MailLogParameters(recipient, subject, body);
                    WriteToLog("mail send");
                }
                catch (Exception ex)
                {
                    Query = "insert into  Maillog values(@MaillogID,@Recipient,@Subject,@Body,@MailDate,'N','Active')";
                    lstp = MailLogParameters(recipient, subject, body);
                    WriteToLog(ex);
                }
                finally
                {
                    Getid.ExecuteNonQuery(Query, lstp);
                }
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
            }
        }

        /// <summary>
        /// Resends a message logged earlier, identified by id, instead of inserting a new row.
        /// After a successful Send, the existing Maillog row's status becomes 'Y'. On failure the
        /// row stays unchanged and the error only goes to Log.txt.
        /// </summary>
        public static void Resendr(string id, string recipient, string subject, string body, string[] CC, string[] BCC)
        {
            try
            {
                lock (SettingLock) { if (String.IsNullOrWhiteSpace(SenderEmail)) { LoadEmailSetting(); } }
                SmtpClient smtpClient = new SmtpClient();
                smtpClient.Host = SMTPHost;
                smtpClient.Port = int.Parse(SenderPort);
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = new NetworkCredential(SenderEmail, SenderPassword);
                if (SSL.ToLower() == "yes")
                {
                    smtpClient.EnableSsl = true;
                }
                else
                {
                    smtpClient.EnableSsl = false;
                }

                MailMessage mailMessage = new MailMessage();
                mailMessage.From = new MailAddress(SenderEmail, DisplayName);
                mailMessage.To.Add(recipient);
                if (CC != null)
                {
                    foreach (string cc in CC)
                    {
                        mailMessage.CC.Add(cc);
                    }
                }
                if (BCC != null)
                {
                    foreach (string bcc in BCC)
                    {
                        mailMessage.Bcc.Add(bcc);
                    }
                }
                mailMessage.Subject = subject;
                mailMessage.IsBodyHtml = true;
                mailMessage.Body = body;
                smtpClient.Send(mailMessage); mailMessage = null;
                // Runs only after Send succeeds. An id that matches no row updates nothing, and no
                // error is raised.
                Getid.ExecuteNonQuery("UPDATE MailLog SET [STATUS]='Y' where MaillogID=@MaillogID", new List<SqlParameter>
                {
                    new SqlParameter{ParameterName = "@MaillogID",Value=id ?? ""},
                });
                WriteToLog("mail send");
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
            }
        }
        /// <summary>
        /// Maps each configuration row to a static property by its lower-cased FlagName. The
        /// smtpuserid value becomes DisplayName and smtpfromuser becomes SenderEmail. Names not
        /// listed are ignored, if a name repeats the last row wins, and a missing name leaves its
        /// property as it was. If smtpfromuser is absent or blank, SenderEmail stays blank and
        /// every send reloads. Errors are rethrown to the sending method.
        /// </summary>
        public static void LoadEmailSetting()
        {
            try
            {
                // The query text is fixed, so no parameters are passed.
                DataTable dtsettting = Getid.GetCustomtable("select * from ApplicationConfiguration where FlagName in ('smtphost','smtpport','smtpuserid','smtppassword','smtpfromuser','smtpsslenabled')", null);
                foreach (DataRow dr in dtsettting.Rows)
                {
                    if (dr["FlagName"].ToString().ToLower() == "smtphost")
                    {
                        SMTPHost = dr["FlagValue"].ToString();
                    }
                    else if (dr["FlagName"].ToString().ToLower() == "smtpport")
                    {
                        SenderPort = dr["FlagValue"].ToString();
                    }
                    else if (dr["FlagName"].ToString().ToLower() == "smtpuserid")
                    {
                        DisplayName = dr["FlagValue"].ToString();
                    }
                    else if (dr["FlagName"].ToString().ToLower() == "smtppassword")
                    {
                        SenderPassword = dr["FlagValue"].ToString();
                    }
                    else if (dr["FlagName"].ToString().ToLower() == "smtpfromuser")
                    {
                        SenderEmail = dr["FlagValue"].ToString();
                    }
                    else if (dr["FlagName"].ToString().ToLower() == "smtpsslenabled")
                    {
                        SSL = dr["FlagValue"].ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Both outputs start as "No Templete Found" and keep that value when no row has the title.
        /// If several rows share the title, the last row read wins. Columns are read by position: 0
        /// is subject and 1 is body, in the order of the SELECT list. Errors are rethrown.
        /// </summary>
        public static void loadtemplete(string tempname, out string bodys, out string subjects)
        {
            try
            {
                DataTable dt = new DataTable();
                bodys = subjects = "No Templete Found";
                dt = Getid.GetCustomtable("select subject,body from email where title=@title", new List<SqlParameter>
                {
                    new SqlParameter{ParameterName = "@title",Value=tempname ?? ""},
                });
                foreach (DataRow dr in dt.Rows)
                {
                    subjects = dr[0].ToString();
                    bodys = dr[1].ToString();
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Builds the path from HttpRuntime.AppDomainAppPath instead of the request context, so it
        /// still works on the thread-pool threads that BeginInvoke uses. It writes to the same root
        /// Log.txt as Common.WriteToLog.
        /// </summary>
        public static void WriteToLog(Exception ex)
        {
            try
            {
                string filePath = "";
                filePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, "Log.txt");
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, true))
                {
                    writer.WriteLine(" ");
                    writer.WriteLine(System.DateTime.Now.ToString());
                    writer.WriteLine(string.Format("Error !!!!", System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt")));
                    writer.WriteLine("Error Message :" + ex.Message + " Error Data :" + ex.Data + " Inner Exception : " + ex.InnerException + " Source : " + ex.Source + " StackTrace : " + ex.StackTrace + " TargetSite : " + ex.TargetSite);
                    writer.Close();
                }
            }
            catch (Exception rr)
            {

            }
        }
        /// <summary>
        /// The text is used as a format string, with the timestamp as argument {0}. A text with
        /// stray braces makes string.Format throw, and the empty catch drops the entry. Plain text
        /// such as "mail send" is written unchanged.
        /// </summary>
        public static void WriteToLog(string text)
        {
            try
            {
                string filePath = "";
                filePath = System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, "Log.txt");
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, true))
                {
                    writer.WriteLine(System.DateTime.Now.ToString());
                    writer.WriteLine(string.Format(text, System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt")));
                    writer.Close();
                }
            }
            catch (Exception rr)
            {

            }
        }

    }


}
