-- The WED database: the tables the site reads and writes, and the rows its jobs need.
CREATE TABLE Quiz (
    QuizID nvarchar(50) PRIMARY KEY, strEntityName nvarchar(200), strPOC nvarchar(200), EmailID nvarchar(200), strContactNo nvarchar(50),
    Q1 int, Q2 int, Q3 int, Q4 int, Q5 int, Q6 int, Q7 int, Q8 int, Q9 int, Q10 int, Q11 int,
    Q12 int, Q13 int, Q14 int, Q15 int, Q16 int, Q17 int, Q18 int, Q19 int, Q20 int, Q21 int, Q22 int,
    TotalScore int, Entry_Date datetime);

CREATE TABLE Maillog (
    MaillogID nvarchar(50) PRIMARY KEY, Recipient nvarchar(200), Subject nvarchar(500), Body nvarchar(4000),
    MailDate nvarchar(20), STATUS char(1), RecordStatus nvarchar(10));

CREATE TABLE ApplicationConfiguration (FlagName nvarchar(50) PRIMARY KEY, FlagValue nvarchar(200));

CREATE TABLE email (title nvarchar(100) PRIMARY KEY, subject nvarchar(500), body nvarchar(4000));

INSERT INTO ApplicationConfiguration (FlagName, FlagValue) VALUES
    ('smtphost', 'localhost'), ('smtpport', '2525'), ('smtpsslenabled', 'no'),
    ('smtpuserid', 'WED ESG Quiz'), ('smtppassword', ''), ('smtpfromuser', 'quiz@wed.localhost');

INSERT INTO email (title, subject, body) VALUES ('ESG Quiz', 'Your ESG Quiz score',
    '<p>Dear #recievername,</p><p>Thank you for taking the ESG Quiz. Your score is <b>#score</b>.</p>');
