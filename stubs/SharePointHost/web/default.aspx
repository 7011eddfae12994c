<%@ Page Language="C#" %>
<%@ Register Assembly="TreeSitesViwr" Namespace="TreeSitesViwr.SitesViwrWP" TagPrefix="wp" %>
<html>
<body>
    <form runat="server">
        <asp:ScriptManager runat="server" />
        <wp:SitesViwrWP runat="server" />
    </form>
</body>
</html>
