<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ParcelAddress" %>
<w:Grid ID="_gridAddress" runat="server" CompList="ParcelAddressLink">
<w:GridColumn ID="_gcKey" runat="server" Field="Address.AddressKey" Header="Address Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcAddress" runat="server" Field="Address.DisplayText" Header="Address"/>
<w:GridColumn ID="_gcCity" runat="server" Field="Address.City" Header="City"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Field="IsPrimary" Header="Primary"/>
</w:Grid>
