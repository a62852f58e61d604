<%@ Control Language="C#" %>
<w:GroupBox ID="_gbParents" runat="server" Text="Parents">
<w:Grid ID="_gridParents" runat="server" CompList="ParcelParcelParents">
<w:GridColumn ID="_gcParentKey" runat="server" Field="ParentParcel.ParcelKey" Header="Parcel Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcParentNumber" runat="server" Field="ParentParcel.ParcelNumber" Header="Parcel Number"/>
<w:GridColumn ID="_gcParentEffective" runat="server" Field="EffectiveDate" Header="Effective"/>
</w:Grid>
</w:GroupBox>
<w:GroupBox ID="_gbChildren" runat="server" Text="Children">
<w:Grid ID="_gridChildren" runat="server" CompList="ParcelParcelChildren">
<w:GridColumn ID="_gcChildKey" runat="server" Field="ChildParcel.ParcelKey" Header="Parcel Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcChildNumber" runat="server" Field="ChildParcel.ParcelNumber" Header="Parcel Number"/>
<w:GridColumn ID="_gcChildEffective" runat="server" Field="EffectiveDate" Header="Effective"/>
</w:Grid>
</w:GroupBox>
