/*
 * Runs a multi-step Wizard quiz. Next and Previous keep a "Quiz n of m" label in step with the
 * wizard. On Finish, the page rejects an email that is already in the Quiz table, sums the 22 list
 * answers into a score and inserts one row. It then fills the "ESG Quiz" email template with the
 * score and the contact name and sends it on a background thread. The template text passes through
 * page fields that loadtemp fills and the finish handler reads, so loadtemp must run first. Every
 * handler shows errors in lblmsg instead of letting them propagate.
 */
using I_G_ADO_Lib;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WED.App_Code;

namespace WED
{
    public partial class Quiz : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by loadtemp through out parameters; read and edited by the finish handler in the
        /// same request.
        /// </summary>
        protected string subjects = "";
        protected string bodys = "";
        private string email = "";
        private static string username = "";

        /// <summary>
        /// Plain field, not kept in ViewState. It starts at 0 on every request and holds only what
        /// the current handler sets.
        /// </summary>
        private int activeStep;
        public int ActiveStep
        {
            get { return activeStep; }
            set { activeStep = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Sets the label only on the first GET. Later, the Next and Previous handlers
                // rewrite it, and between requests the Label keeps its text through its own view
                // state.
                if (!IsPostBack)
                {
                    ActiveStep = 1;
                    // For example, with 5 wizard steps the first load shows "Quiz 1 of 5".
                    lblStepCount.Text = string.Format("Quiz {0} of {1}", ActiveStep, Wizard1.WizardSteps.Count);
                }
            }
            catch (Exception ex)
            {
                lblmsg.Text = ex.Message;
            }
        }
        protected void loadtemp()
        {
            try
            {
                // If the email table has no row titled "ESG Quiz", both subject and body come back
                // as "No Templete Found".
                EmailSender.loadtemplete("ESG Quiz", out bodys, out subjects);
            }
            catch (Exception ex)
            {

                // Rethrows so the finish handler's catch puts the message in lblmsg, and no mail
                // is sent.
                throw ex;
            }
        }
        protected void Wizard1_CancelButtonClick(object sender, EventArgs e)
        {
            // Redirecting to the same URL starts a fresh GET, not a postback. Every answer is
            // dropped, and Page_Load resets the label to step 1.
            Response.Redirect(Request.RawUrl);
        }

        protected void Wizard1_FinishButtonClick(object sender, WizardNavigationEventArgs e)
        {
            try
            {
                lblmsg.Text = "";
                string entity = "";
                string Pointofcontact = "";
                string emailid = "";
                string contact = "";

                // Allows one submission per email address. A match on the typed email stops the
                // insert and shows a message, and no score is computed.
                List<string> lstemail = Getid.GetCustomlist("select EmailID from Quiz where EmailID=@EmailID", new List<SqlParameter>
                {
                    new SqlParameter{ParameterName = "@EmailID",Value=txtCompanyEmail.Text},
                });
                if (lstemail.Count > 0)
                {
                    lblmsg.Text = "EmailID already exist.";
                }
                else
                {
                    entity = txtEntity.Text;
                    Pointofcontact = txtPointOfContact.Text;
                    emailid = txtCompanyEmail.Text;
                    // The country code is joined to the number with no separator, so "+44" and
                    // "1234567890" become "+441234567890". A blank or whitespace-only code leaves
                    // the number alone.
                    if (txtCountryCode.Text.Trim() != "")
                    {
                        contact = txtCountryCode.Text + txtCompanyContact.Text;
                    }
                    else
                    {
                        contact = txtCompanyContact.Text;
                    }


                    // Only q10 and q22 get initial values here, but every variable is assigned
                    // below before use.
                    string q1, q2, q3, q4, q5, q6, q7, q8, q9, q10 = "";
                    string q11, q12, q13, q14, q15, q16, q17, q18, q19, q20, q21, q22 = "";

                    // SelectedItem is null when a question has no choice. The resulting
                    // NullReferenceException is caught and shown in lblmsg, and nothing is
                    // inserted.
                    q1 = Q1.SelectedItem.Value;
                    q2 = Q2.SelectedItem.Value;
                    q3 = Q3.SelectedItem.Value;
                    q4 = Q4.SelectedItem.Value;
                    q5 = Q5.SelectedItem.Value;
                    q6 = Q6.SelectedItem.Value;
                    q7 = Q7.SelectedItem.Value;
                    q8 = Q8.SelectedItem.Value;
                    q9 = Q9.SelectedItem.Value;
                    q10 = Q10.SelectedItem.Value;
                    q11 = Q11.SelectedItem.Value;
                    q12 = Q12.SelectedItem.Value;
                    q13 = Q13.SelectedItem.Value;
                    q14 = Q14.SelectedItem.Value;
                    q15 = Q15.SelectedItem.Value;
                    q16 = Q16.SelectedItem.Value;
                    q17 = Q17.SelectedItem.Value;
                    q18 = Q18.SelectedItem.Value;
                    q19 = Q19.SelectedItem.Value;
                    q20 = Q20.SelectedItem.Value;
                    q21 = Q21.SelectedItem.Value;
                    q22 = Q22.SelectedItem.Value;

                    string id = "WED" + Getid.ids();

                    int total = 0;
                    // Each selected value must parse as an integer, or a FormatException aborts
                    // the submission. For example, 22 answers each worth 2 give a total of 44.
                    total = Convert.ToInt32(q1) + Convert.ToInt32(q2) + Convert.ToInt32(q3) + Convert.ToInt32(q4) + Convert.ToInt32(q5) + Convert.ToInt32(q6) + Convert.ToInt32(q7) + Convert.ToInt32(q8) + Convert.ToInt32(q9) + Convert.ToInt32(q10) + Convert.ToInt32(q11) + Convert.ToInt32(q12) + Convert.ToInt32(q13) + Convert.ToInt32(q14) + Convert.ToInt32(q15) + Convert.ToInt32(q16) + Convert.ToInt32(q17) + Convert.ToInt32(q18) + Convert.ToInt32(q19) + Convert.ToInt32(q20) + Convert.ToInt32(q21) + Convert.ToInt32(q22);
                    // The INSERT below has no column list, so this parameter order must match the
                    // Quiz table's column order exactly: id, entity, contact person, email, phone,
                    // Q1 to Q22, total, then entry date.
                    List<SqlParameter> lstp = new List<SqlParameter>
                    {
                        new SqlParameter{ParameterName = "@QuizID",Value=id},
                        new SqlParameter{ParameterName = "@strEntityName",Value=entity},
                        new SqlParameter{ParameterName = "@strPOC",Value=Pointofcontact},
                        new SqlParameter{ParameterName = "@strEmailID",Value=emailid},
                        new SqlParameter{ParameterName = "@strContactNo",Value=contact},
                        new SqlParameter{ParameterName = "@Q1",Value=q1},
                        new SqlParameter{ParameterName = "@Q2",Value=q2},
                        new SqlParameter{ParameterName = "@Q3",Value=q3},
                        new SqlParameter{ParameterName = "@Q4",Value=q4},
                        new SqlParameter{ParameterName = "@Q5",Value=q5},
                        new SqlParameter{ParameterName = "@Q6",Value=q6},
                        new SqlParameter{ParameterName = "@Q7",Value=q7},
                        new SqlParameter{ParameterName = "@Q8",Value=q8},
                        new SqlParameter{ParameterName = "@Q9",Value=q9},
                        new SqlParameter{ParameterName = "@Q10",Value=q10},
                        new SqlParameter{ParameterName = "@Q11",Value=q11},
                        new SqlParameter{ParameterName = "@Q12",Value=q12},
                        new SqlParameter{ParameterName = "@Q13",Value=q13},
                        new SqlParameter{ParameterName = "@Q14",Value=q14},
                        new SqlParameter{ParameterName = "@Q15",Value=q15},
                        new SqlParameter{ParameterName = "@Q16",Value=q16},
                        new SqlParameter{ParameterName = "@Q17",Value=q17},
                        new SqlParameter{ParameterName = "@Q18",Value=q18},
                        new SqlParameter{ParameterName = "@Q19",Value=q19},
                        new SqlParameter{ParameterName = "@Q20",Value=q20},
                        new SqlParameter{ParameterName = "@Q21",Value=q21},
                        new SqlParameter{ParameterName = "@Q22",Value=q22},
                        new SqlParameter{ParameterName = "@TotalScore",Value=total},
                        new SqlParameter{ParameterName = "@Entry_Date",Value=DateTime.Now},
                    };
                    // i is the count of affected rows. The mail and the result message depend on
                    // it being positive.
                    int i = Getid.ExecuteNonQuery("Insert into Quiz values (@QuizID,@strEntityName,@strPOC,@strEmailID,@strContactNo,@Q1,@Q2,@Q3,@Q4,@Q5,@Q6,@Q7,@Q8,@Q9,@Q10,@Q11,@Q12,@Q13,@Q14,@Q15,@Q16,@Q17,@Q18,@Q19,@Q20,@Q21,@Q22,@TotalScore,@Entry_Date)", lstp);
                    if (i > 0)
                    {
                        // Must run before the replacements below, because it overwrites bodys and
                        // subjects with fresh template text.
                        loadtemp();
                        email = emailid;
                        // Replaces the #score placeholder in the stored body. The contact name is
                        // HTML-encoded before it replaces #recievername, because sendemail sends
                        // the body as HTML.
                        bodys = bodys.Replace("#score", total.ToString());
                        string bodymail = bodys.Replace("#recievername", HttpUtility.HtmlEncode(Pointofcontact));

                        EmailSender.sendmail mymail = new EmailSender.sendmail(EmailSender.sendemail);
                        // BeginInvoke runs sendemail on a thread-pool thread and returns at once.
                        // It passes null CC, BCC, callback and state, and EndInvoke is never
                        // called. Send failures are therefore logged and recorded inside sendemail
                        // and never reach this page.
                        mymail.BeginInvoke(email, subjects, bodymail, null, null, null, null);
                        lblResult.Text = "Quiz submitted successfully. Your score is <b>" + total.ToString() + "</b>";
                        // Looks up the finish navigation buttons by their "$"-separated template
                        // path. If either is not found, both stay enabled.
                        Button nextButton = (Button)Wizard1.FindControl("FinishNavigationTemplateContainerID$FinishButton");
                        Button prevButton = (Button)Wizard1.FindControl("FinishNavigationTemplateContainerID$CancelButton");
                        if (nextButton != null && prevButton != null)
                        {
                            // A chained assignment: both buttons become disabled, so the submitted
                            // quiz cannot be finished again from them.
                            nextButton.Enabled =
                            prevButton.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lblmsg.Text = ex.Message;
            }

        }

        protected void Wizard1_NextButtonClick(object sender, WizardNavigationEventArgs e)
        {
            try
            {
                // CurrentStepIndex is the zero-based index of the step being left. Adding 2 gives
                // the one-based number of the next step, so leaving index 0 shows "Quiz 2 of m".
                ActiveStep = (e.CurrentStepIndex + 2);
                lblStepCount.Text = string.Format("Quiz {0} of {1}", ActiveStep, Wizard1.WizardSteps.Count);
            }
            catch (Exception ex)
            {

                lblmsg.Text = ex.Message;
            }
        }

        protected void Wizard1_PreviousButtonClick(object sender, WizardNavigationEventArgs e)
        {
            try
            {
                // Leaving zero-based index 2 moves back to index 1, whose one-based number is 2.
                // The index being left therefore already equals the number shown.
                ActiveStep = e.CurrentStepIndex;
                lblStepCount.Text = string.Format("Quiz {0} of {1}", ActiveStep, Wizard1.WizardSteps.Count);
            }
            catch (Exception ex)
            {

                lblmsg.Text = ex.Message;
            }
        }
    }
}
