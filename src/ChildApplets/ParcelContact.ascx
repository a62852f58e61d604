<%@ Control Language="C#" %>
<w:GroupBox ID="_gbCurrent" runat="server" Text="Current Contacts">
<w:Grid ID="_gridCurrent" runat="server" CompList="ParcelContactLink_Current">
<w:GridColumn ID="_gcCurKey" runat="server" Field="ContactKey.ContactKey" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcCurName" runat="server" Field="ContactKey.DisplayText" Header="Name"/>
<w:GridColumn ID="_gcCurRole" runat="server" Field="ContactRole" Header="Role"/>
<w:GridColumn ID="_gcCurFrom" runat="server" Field="FromDate" Header="From"/>
<w:GridColumn ID="_gcCurTo" runat="server" Field="ToDate" Header="To"/>
</w:Grid>
</w:GroupBox>
<w:GroupBox ID="_gbPrevious" runat="server" Text="Previous Contacts">
<w:Grid ID="_gridPrevious" runat="server" CompList="ParcelContactLink_Previous">
<w:GridColumn ID="_gcPrevKey" runat="server" Field="ContactKey.ContactKey" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcPrevName" runat="server" Field="ContactKey.DisplayText" Header="Name"/>
<w:GridColumn ID="_gcPrevRole" runat="server" Field="ContactRole" Header="Role"/>
<w:GridColumn ID="_gcPrevFrom" runat="server" Field="FromDate" Header="From"/>
<w:GridColumn ID="_gcPrevTo" runat="server" Field="ToDate" Header="To"/>
</w:Grid>
</w:GroupBox>
