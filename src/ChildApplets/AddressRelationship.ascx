<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressRelationship" %>
<w:Grid ID="_gridAddressRelationshipLink" runat="server">
<w:GridColumn ID="gcAddressKey" runat="server" Header="Address Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="gcAddress" runat="server" Header="Address"/>
<w:GridColumn ID="gcRelationship" runat="server" Header="Relationship"/>
<w:GridColumn ID="gcEffective" runat="server" Header="Effective"/>
<w:GridColumn ID="gcExpired" runat="server" Header="Expired"/>
<w:GridColumn ID="Current" runat="server" Header="Current"/>
</w:Grid>
