<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactParcel" %>
<w:Grid ID="_gridParcel" runat="server" CompList="ContactParcelLink">
<w:GridColumn ID="_gcKey" runat="server" Field="ParcelKey.ParcelKey" Header="Parcel Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="ParcelKey.ParcelNumber" Header="Parcel Number"/>
<w:GridColumn ID="_gcRole" runat="server" Field="ContactRole" Header="Role"/>
<w:GridColumn ID="_gcCurrent" runat="server" Field="IsCurrentContact" Header="Current"/>
<w:GridColumn ID="_gcFrom" runat="server" Field="FromDate" Header="From"/>
<w:GridColumn ID="_gcTo" runat="server" Field="ToDate" Header="To"/>
</w:Grid>
