<%@ Control Language="C#" %>
<w:Grid ID="_gridParcel" runat="server" CompList="PropertyParcelLink">
<w:GridColumn ID="_gcKey" runat="server" Field="ParcelKey.ParcelKey" Header="Parcel Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="ParcelKey.ParcelNumber" Header="Parcel Number"/>
<w:GridColumn ID="_gcLegal" runat="server" Field="ParcelKey.LegalDescription" Header="Legal Description"/>
<w:GridColumn ID="_gcArea" runat="server" Field="ParcelKey.Area" Header="Area"/>
</w:Grid>
