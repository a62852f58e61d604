<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactCase" %>
<w:Grid ID="_gridContactCaseLink" runat="server">
<w:GridColumn ID="_gcKey" runat="server" Header="Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Header="Number"/>
<w:GridColumn ID="_gcName" runat="server" Header="Name"/>
<w:GridColumn ID="_gcType" runat="server" Header="Type"/>
<w:GridColumn ID="_gcStatus" runat="server" Header="Status"/>
<w:GridColumn ID="_gcResolution" runat="server" Header="Resolution"/>
<w:GridColumn ID="_gcGroup" runat="server" Header="Group"/>
<w:GridColumn ID="_gcMilestone" runat="server" Header="Milestone"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Header="Primary"/>
<w:GridColumn ID="_gcProcessed" runat="server" Header="Processed"/>
<w:GridColumn ID="_gcResolved" runat="server" Header="Resolved"/>
<w:GridColumn ID="_gcExpired" runat="server" Header="Expired"/>
</w:Grid>
