<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        Wit.WitSession.IsWebSession = true;
    }

    void Session_Start(object sender, EventArgs e)
    {
        Session["WitSession"] = Wit.WitSession.CreateInstance();
    }
</script>
