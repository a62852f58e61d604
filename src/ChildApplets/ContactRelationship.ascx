<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactRelationship" %>
<w:Grid ID="_gridContactRelationshipLink" runat="server">
<w:GridColumn ID="gcRelationshipKey" runat="server" Header="Relationship Key"/>
<w:GridColumn ID="gcIdentityKey" runat="server" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="gcIsSource" runat="server" Header="Is Source"/>
<w:GridColumn ID="gcLastName" runat="server" Header="Last Name"/>
<w:GridColumn ID="gcFirstName" runat="server" Header="First Name"/>
<w:GridColumn ID="gcMiddleInitial" runat="server" Header="Middle Name"/>
<w:GridColumn ID="gcRelationship" runat="server" Header="Relationship"/>
<w:GridColumn ID="gcEffective" runat="server" Header="Effective"/>
<w:GridColumn ID="gcExpired" runat="server" Header="Expired"/>
</w:Grid>
