<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Quiz.aspx.cs" Inherits="WED.Quiz" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>ESG Quiz</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="uplM" runat="server">
            <ContentTemplate>
                <asp:Label ID="lblmsg" runat="server" />
                <p>Entity <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtEntity" ErrorMessage="Required" />
                    <asp:TextBox ID="txtEntity" runat="server" /></p>
                <p>Point of contact <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPointOfContact" ErrorMessage="Required" />
                    <asp:TextBox ID="txtPointOfContact" runat="server" /></p>
                <p>Company email <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtCompanyEmail" ErrorMessage="Required" />
                    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtCompanyEmail" ValidationExpression="[^@\s]+@[^@\s]+\.[^@\s]+" ErrorMessage="Not an email address" />
                    <asp:TextBox ID="txtCompanyEmail" runat="server" /></p>
                <p>Country code <asp:TextBox ID="txtCountryCode" runat="server" /></p>
                <p>Contact number <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="txtCompanyContact" ErrorMessage="Required" />
                    <asp:TextBox ID="txtCompanyContact" runat="server" /></p>
                <p><asp:Label ID="lblStepCount" runat="server" /></p>
                <p><asp:Label ID="lblResult" runat="server" /></p>
                <asp:Wizard ID="Wizard1" runat="server" DisplaySideBar="false" DisplayCancelButton="true" OnNextButtonClick="Wizard1_NextButtonClick" OnPreviousButtonClick="Wizard1_PreviousButtonClick" OnFinishButtonClick="Wizard1_FinishButtonClick" OnCancelButtonClick="Wizard1_CancelButtonClick">
                    <WizardSteps>
<asp:WizardStep ID="WizardStep1" runat="server">1. Is there a written ESG policy?
<asp:RadioButtonList ID="Q1" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Q1" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep2" runat="server">2. Does the board oversee ESG?
<asp:RadioButtonList ID="Q2" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Q2" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep3" runat="server">3. Are greenhouse gas emissions measured?
<asp:RadioButtonList ID="Q3" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="Q3" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep4" runat="server">4. Are there targets to cut emissions?
<asp:RadioButtonList ID="Q4" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="Q4" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep5" runat="server">5. Is energy use tracked?
<asp:RadioButtonList ID="Q5" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="Q5" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep6" runat="server">6. Is renewable energy used?
<asp:RadioButtonList ID="Q6" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="Q6" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep7" runat="server">7. Is water use tracked?
<asp:RadioButtonList ID="Q7" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="Q7" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep8" runat="server">8. Is waste reduced and recycled?
<asp:RadioButtonList ID="Q8" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="Q8" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep9" runat="server">9. Are suppliers checked on environmental criteria?
<asp:RadioButtonList ID="Q9" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="Q9" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep10" runat="server">10. Are climate risks assessed?
<asp:RadioButtonList ID="Q10" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="Q10" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep11" runat="server">11. Is there a health and safety policy?
<asp:RadioButtonList ID="Q11" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="Q11" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep12" runat="server">12. Is workforce diversity tracked?
<asp:RadioButtonList ID="Q12" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="Q12" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep13" runat="server">13. Is every employee paid a living wage?
<asp:RadioButtonList ID="Q13" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="Q13" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep14" runat="server">14. Are employees trained regularly?
<asp:RadioButtonList ID="Q14" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="Q14" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep15" runat="server">15. Is there a human rights policy?
<asp:RadioButtonList ID="Q15" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator19" runat="server" ControlToValidate="Q15" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep16" runat="server">16. Are suppliers checked on social criteria?
<asp:RadioButtonList ID="Q16" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator20" runat="server" ControlToValidate="Q16" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep17" runat="server">17. Are local communities engaged?
<asp:RadioButtonList ID="Q17" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator21" runat="server" ControlToValidate="Q17" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep18" runat="server">18. Is there an anti-corruption policy?
<asp:RadioButtonList ID="Q18" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator22" runat="server" ControlToValidate="Q18" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep19" runat="server">19. Can misconduct be reported safely?
<asp:RadioButtonList ID="Q19" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator23" runat="server" ControlToValidate="Q19" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep20" runat="server">20. Is customer data protected?
<asp:RadioButtonList ID="Q20" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator24" runat="server" ControlToValidate="Q20" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep21" runat="server">21. Is an ESG report published?
<asp:RadioButtonList ID="Q21" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator25" runat="server" ControlToValidate="Q21" ErrorMessage="Required" /></asp:WizardStep>
<asp:WizardStep ID="WizardStep22" runat="server">22. Is ESG data checked independently?
<asp:RadioButtonList ID="Q22" runat="server"><asp:ListItem Value="0" Text="No" /><asp:ListItem Value="1" Text="Partly" /><asp:ListItem Value="2" Text="Yes" /></asp:RadioButtonList>
<asp:RequiredFieldValidator ID="RequiredFieldValidator26" runat="server" ControlToValidate="Q22" ErrorMessage="Required" /></asp:WizardStep>
                    </WizardSteps>
                </asp:Wizard>
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdateProgress ID="uProgress" runat="server" AssociatedUpdatePanelID="uplM">
            <ProgressTemplate>Please wait...</ProgressTemplate>
        </asp:UpdateProgress>
    </form>
</body>
</html>
