<%@ Control Language="C#" %>
<w:Grid ID="_gridContact" runat="server" CompList="PropertyContactLink">
<w:GridColumn ID="_gcKey" runat="server" Field="ContactKey.ContactKey" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcName" runat="server" Field="ContactKey.DisplayText" Header="Name"/>
<w:GridColumn ID="_gcRole" runat="server" Field="ContactRole" Header="Role"/>
<w:GridColumn ID="_gcFrom" runat="server" Field="FromDate" Header="From"/>
<w:GridColumn ID="_gcTo" runat="server" Field="ToDate" Header="To"/>
</w:Grid>
