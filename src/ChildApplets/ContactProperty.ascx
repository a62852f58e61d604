<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactProperty" %>
<w:Grid ID="_gridProperty" runat="server" CompList="PropertyContactLink">
<w:GridColumn ID="_gcKey" runat="server" Field="PropertyKey.PropertyKey" Header="Property Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="PropertyKey.PropertyNumber" Header="Property Number"/>
<w:GridColumn ID="_gcName" runat="server" Field="PropertyKey.PropertyName" Header="Name"/>
<w:GridColumn ID="_gcRole" runat="server" Field="ContactRole" Header="Role"/>
<w:GridColumn ID="_gcFrom" runat="server" Field="FromDate" Header="From"/>
<w:GridColumn ID="_gcTo" runat="server" Field="ToDate" Header="To"/>
</w:Grid>
