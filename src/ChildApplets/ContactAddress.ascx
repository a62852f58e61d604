<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactAddress" %>
<w:Grid ID="_gridAddress" runat="server" CompList="ContactAddressLink">
<w:GridColumn ID="_gcKey" runat="server" Field="Address.AddressKey" Header="Address Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcAddress" runat="server" Field="Address.DisplayText" Header="Address"/>
<w:GridColumn ID="_gcCity" runat="server" Field="Address.City" Header="City"/>
<w:GridColumn ID="_gcOwner" runat="server" Field="IsOwner" Header="Owner"/>
<w:GridColumn ID="_gcOccupant" runat="server" Field="IsOccupant" Header="Occupant"/>
<w:GridColumn ID="_gcCurrent" runat="server" Field="IsCurrentOwnerOrOccupant" Header="Current"/>
</w:Grid>
