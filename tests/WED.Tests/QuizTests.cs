/*
 * Exercises Quiz.aspx end to end over HTTP through QuizPage. The first page shows the contact
 * fields and question 1, Next and Previous move one step, and Cancel returns to the start. Finish
 * stores a Quiz row, shows and mails the score, and disables the buttons. A second Finish with an
 * email that is already stored is refused and adds no row.
 */
using System.IO;
using Xunit;

namespace WED.Tests
{
    public class QuizTests
    {
        [Fact]
        public void OpeningShowsTheContactFieldsAndTheFirstQuestion()
        {
            QuizPage page = new QuizPage(Site.NewEmail());

            foreach (string field in new[] { "txtEntity", "txtPointOfContact", "txtCompanyEmail", "txtCountryCode", "txtCompanyContact", "Wizard1$Q1" })
            {
                Assert.Contains("name=\"" + field + "\"", page.Html);
            }
            // lblStepCount shows the 1-based step of the 22-step wizard.
            Assert.Equal("Quiz 1 of 22", page.Text("lblStepCount"));
        }

        [Fact]
        public void NextAndPreviousMoveOneStep()
        {
            QuizPage page = new QuizPage(Site.NewEmail());
            page.Fields["Wizard1$Q1"] = "2";

            page.Click("NextButton");
            Assert.Equal("Quiz 2 of 22", page.Text("lblStepCount"));
            Assert.Contains("name=\"Wizard1$Q2\"", page.Html);

            // Q1 is dropped so the post carries only the field of the step on screen, as a browser
            // would.
            page.Fields.Remove("Wizard1$Q1");
            page.Click("PreviousButton");
            Assert.Equal("Quiz 1 of 22", page.Text("lblStepCount"));
            Assert.Contains("name=\"Wizard1$Q1\"", page.Html);
        }

        [Fact]
        public void FinishStoresTheQuizAndShowsTheScore()
        {
            string email = Site.NewEmail();
            QuizPage page = new QuizPage(email);

            page.Finish();

            Assert.Equal("Quiz submitted successfully. Your score is <b>22</b>", page.Text("lblResult"));
            Assert.Equal(new[] { "22" }, Site.Query("select TotalScore from Quiz where EmailID=@value", email));
            // The stored number is the country code +44 followed by the contact 7700900123.
            Assert.Equal(new[] { "+447700900123" }, Site.Query("select strContactNo from Quiz where EmailID=@value", email));
            // After Finish both buttons render disabled, so the same page cannot post the quiz
            // again.
            Assert.Matches("FinishButton\" value=\"Finish\" disabled=\"disabled\"", page.Html);
            Assert.Matches("CancelButton\" value=\"Cancel\" disabled=\"disabled\"", page.Html);
        }

        [Fact]
        public void FinishWithAStoredEmailIsRefused()
        {
            string email = Site.NewEmail();
            // The first run stores the email; the second runs the whole wizard again with the same
            // address.
            new QuizPage(email).Finish();
            QuizPage again = new QuizPage(email);

            again.Finish();

            Assert.Equal("EmailID already exist.", again.Text("lblmsg"));
            Assert.Equal("", again.Text("lblResult"));
            Assert.Single(Site.Query("select QuizID from Quiz where EmailID=@value", email));
        }

        [Fact]
        public void FinishMailsTheScoreFromTheTemplate()
        {
            string email = Site.NewEmail();

            new QuizPage(email).Finish();

            string mail = Site.WaitForMail(email);
            Assert.Contains("Subject: Your ESG Quiz score", mail);
            // The contact name "Jo & Co" reaches the mail HTML-encoded.
            Assert.Contains("Dear Jo &amp; Co,", mail);
            Assert.Contains("Your score is <b>22</b>", mail);
            Assert.Equal(new[] { "Y" }, Site.Query("select STATUS from Maillog where Recipient=@value", email));
            // The site's own Log.txt must also record the send.
            Assert.Contains("mail send", File.ReadAllText(Path.Combine(Site.Folder, "Log.txt")));
        }

        [Fact]
        public void CancelStartsOver()
        {
            QuizPage page = new QuizPage(Site.NewEmail());
            page.Fields["Wizard1$Q1"] = "1";
            page.Click("NextButton");

            // Cancel from step 2 brings back step 1 with the contact text boxes.
            page.Click("CancelButton");

            Assert.Equal("Quiz 1 of 22", page.Text("lblStepCount"));
            Assert.Contains("type=\"text\" name=\"txtEntity\"", page.Html);
        }
    }
}
