<%@ Control Language="C#" %>
<w:GroupBox ID="_gbParents" runat="server" Text="Parents">
<w:Grid ID="_gridParents" runat="server" CompList="PropertyPropertyParents">
<w:GridColumn ID="_gcParentKey" runat="server" Field="ParentProperty.PropertyKey" Header="Property Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcParentNumber" runat="server" Field="ParentProperty.PropertyNumber" Header="Property Number"/>
<w:GridColumn ID="_gcParentName" runat="server" Field="ParentProperty.PropertyName" Header="Name"/>
<w:GridColumn ID="_gcParentEffective" runat="server" Field="EffectiveDate" Header="Effective"/>
</w:Grid>
</w:GroupBox>
<w:GroupBox ID="_gbChildren" runat="server" Text="Children">
<w:Grid ID="_gridChildren" runat="server" CompList="PropertyPropertyChildren">
<w:GridColumn ID="_gcChildKey" runat="server" Field="ChildProperty.PropertyKey" Header="Property Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcChildNumber" runat="server" Field="ChildProperty.PropertyNumber" Header="Property Number"/>
<w:GridColumn ID="_gcChildName" runat="server" Field="ChildProperty.PropertyName" Header="Name"/>
<w:GridColumn ID="_gcChildEffective" runat="server" Field="EffectiveDate" Header="Effective"/>
</w:Grid>
</w:GroupBox>
