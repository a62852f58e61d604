<%@ Control Language="C#" %>
<w:Grid ID="_gridAddress" runat="server" CompList="PropertyAddressLink">
<w:GridColumn ID="_gcKey" runat="server" Field="AddressKey.AddressKey" Header="Address Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcAddress" runat="server" Field="AddressKey.DisplayText" Header="Address"/>
<w:GridColumn ID="_gcCity" runat="server" Field="AddressKey.City" Header="City"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Field="IsPrimary" Header="Primary"/>
</w:Grid>
