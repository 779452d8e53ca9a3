/*
 * Checks EmailSender against the running site's SMTP server and Maillog table. A mail with an
 * attachment must arrive and be logged as sent. A mail that fails must be logged with status N,
 * and Resendr must then send it and mark it sent. Each test uses a fresh address, so its mail and
 * log rows are its own.
 */
using System;
using System.IO;
using WED.App_Code;
using Xunit;

namespace WED.Tests
{
    public class EmailSenderTests
    {
        public EmailSenderTests()
        {
            // Points the database helper at the site's database before any test runs.
            Site.Connect();
        }

        [Fact]
        public void SendemailWithAnAttachmentMailsTheFileAndLogsIt()
        {
            string email = Site.NewEmail();
            string path = Path.Combine(Path.GetTempPath(), "report" + email + ".txt");
            File.WriteAllText(path, "ESG report");

            EmailSender.sendemail(email, "Report", "<p>Attached</p>", null, null, true, path);

            string mail = Site.WaitForMail(email);
            // Quotes are stripped because the attachment name may be quoted in the header.
            Assert.Contains("name=report" + email + ".txt", mail.Replace("\"", ""));
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("ESG report")), mail);
            Assert.Equal(new[] { "Y" }, Site.Query("select STATUS from Maillog where Recipient=@value", email));
        }

        [Fact]
        public void ResendrSendsAFailedMailAgainAndMarksItSent()
        {
            string email = Site.NewEmail();
            EmailSender.LoadEmailSetting();
            string port = EmailSender.SenderPort;
            // Port 1 makes the first send fail. The old port is restored in finally, so later
            // tests still reach the server.
            EmailSender.SenderPort = "1";
            try
            {
                EmailSender.sendemail(email, "Score", "<p>Again</p>", null, null);
            }
            finally
            {
                EmailSender.SenderPort = port;
            }
            Assert.Equal(new[] { "N" }, Site.Query("select STATUS from Maillog where Recipient=@value", email));
            string id = Site.Query("select MaillogID from Maillog where Recipient=@value", email)[0];

            string ssl = EmailSender.SSL;
            // With SSL on, the resend fails too and the status stays N. The setting is then
            // restored.
            EmailSender.SSL = "yes";
            try
            {
                EmailSender.Resendr(id, email, "Score", "<p>Again</p>", null, null);
            }
            finally
            {
                EmailSender.SSL = ssl;
            }
            Assert.Equal(new[] { "N" }, Site.Query("select STATUS from Maillog where Recipient=@value", email));

            EmailSender.Resendr(id, email, "Score", "<p>Again</p>", null, null);

            Assert.Contains("<p>Again</p>", Site.WaitForMail(email));
            Assert.Equal(new[] { "Y" }, Site.Query("select STATUS from Maillog where Recipient=@value", email));
        }
    }
}
