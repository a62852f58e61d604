<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ParcelAccount" %>
<w:Grid ID="_gridAccount" runat="server" CompList="Account">
<w:GridColumn ID="_gcKey" runat="server" Field="AccountKey" Header="Account Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="Number" Header="Number"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcOccupant" runat="server" Field="Occupant" Header="Occupant"/>
<w:GridColumn ID="_gcAddress" runat="server" Field="Address.DisplayText" Header="Address"/>
<w:GridColumn ID="_gcOpenDate" runat="server" Field="OpenDate" Header="Opened"/>
<w:GridColumn ID="_gcCloseDate" runat="server" Field="CloseDate" Header="Closed"/>
</w:Grid>
