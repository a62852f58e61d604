<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressProperty" %>
<w:Grid ID="_gridProperty" runat="server" CompList="PropertyAddressLink">
<w:GridColumn ID="_gcKey" runat="server" Field="PropertyKey.PropertyKey" Header="Property Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="PropertyKey.PropertyNumber" Header="Property Number"/>
<w:GridColumn ID="_gcName" runat="server" Field="PropertyKey.PropertyName" Header="Name"/>
<w:GridColumn ID="_gcType" runat="server" Field="PropertyKey.PropertyType" Header="Type"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Field="IsPrimary" Header="Primary"/>
</w:Grid>
