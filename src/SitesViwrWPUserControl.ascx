<%@ Control Language="C#" AutoEventWireup="true" Inherits="TreeSitesViwr.SitesViwrWP.SitesViwrWPUserControl" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<asp:UpdatePanel ID="MainUpdatePnl" runat="server">
    <ContentTemplate>
        <asp:Panel ID="WPpnl" runat="server">
            <h3><asp:Label ID="Title" runat="server" Text="Sites" /></h3>
            <telerik:RadTreeView ID="SiteTV" runat="server" />
        </asp:Panel>
        <asp:Label ID="lblError" runat="server" Visible="false" />
    </ContentTemplate>
</asp:UpdatePanel>
