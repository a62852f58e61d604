<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactAsset" %>
<w:Grid ID="_gridAsset" runat="server" CompList="Asset">
<w:GridColumn ID="_gcKey" runat="server" Field="AssetKey" Header="Asset Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="AssetNumber" Header="Number"/>
<w:GridColumn ID="_gcDescription" runat="server" Field="Description" Header="Description"/>
<w:GridColumn ID="_gcType" runat="server" Field="AssetType" Header="Type"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
</w:Grid>
