<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactAccount" %>
<w:Grid ID="_gridContactAccountLink" runat="server">
<w:GridColumn ID="_gcKey" runat="server" Header="Account Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Header="Number"/>
<w:GridColumn ID="_gcStatus" runat="server" Header="Status"/>
<w:GridColumn ID="_gcIsResponsible" runat="server" Header="Responsible"/>
<w:GridColumn ID="_gcOccupant" runat="server" Header="Occupant"/>
<w:GridColumn ID="_gcOpenDate" runat="server" Header="Opened"/>
<w:GridColumn ID="_gcCloseDate" runat="server" Header="Closed"/>
</w:Grid>
