<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressContact" %>
<w:GroupBox ID="_gbCurrent" runat="server" Text="Current Contacts">
<w:Grid ID="_gridCurrent" runat="server" CompList="AddressContactLink_Current">
<w:GridColumn ID="_gcCurKey" runat="server" Field="Contact.ContactKey" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcCurName" runat="server" Field="Contact.DisplayText" Header="Name"/>
<w:GridColumn ID="_gcCurOwner" runat="server" Field="IsOwner" Header="Owner"/>
<w:GridColumn ID="_gcCurOwnerFrom" runat="server" Field="OwnerFromDate" Header="Owner From"/>
<w:GridColumn ID="_gcCurOwnerTo" runat="server" Field="OwnerToDate" Header="Owner To"/>
<w:GridColumn ID="_gcCurOccupantFrom" runat="server" Field="OccupantFromDate" Header="Occupant From"/>
<w:GridColumn ID="_gcCurOccupantTo" runat="server" Field="OccupantToDate" Header="Occupant To"/>
</w:Grid>
</w:GroupBox>
<w:GroupBox ID="_gbPrevious" runat="server" Text="Previous Contacts">
<w:Grid ID="_gridPrevious" runat="server" CompList="AddressContactLink_Previous">
<w:GridColumn ID="_gcPrevKey" runat="server" Field="Contact.ContactKey" Header="Contact Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcPrevName" runat="server" Field="Contact.DisplayText" Header="Name"/>
<w:GridColumn ID="_gcPrevOwner" runat="server" Field="IsOwner" Header="Owner"/>
<w:GridColumn ID="_gcPrevOwnerFrom" runat="server" Field="OwnerFromDate" Header="Owner From"/>
<w:GridColumn ID="_gcPrevOwnerTo" runat="server" Field="OwnerToDate" Header="Owner To"/>
<w:GridColumn ID="_gcPrevOccupantFrom" runat="server" Field="OccupantFromDate" Header="Occupant From"/>
<w:GridColumn ID="_gcPrevOccupantTo" runat="server" Field="OccupantToDate" Header="Occupant To"/>
</w:Grid>
</w:GroupBox>
