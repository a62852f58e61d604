<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressParcel" %>
<w:Grid ID="_gridParcel" runat="server" CompList="AddressParcelLink">
<w:GridColumn ID="_gcKey" runat="server" Field="Parcel.ParcelKey" Header="Parcel Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="Parcel.ParcelNumber" Header="Parcel Number"/>
<w:GridColumn ID="_gcLegal" runat="server" Field="Parcel.LegalDescription" Header="Legal Description"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Field="IsPrimary" Header="Primary"/>
</w:Grid>
