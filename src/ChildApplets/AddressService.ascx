<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressService" %>
<w:Grid ID="_gridService" runat="server" CompList="AddressService">
<w:GridColumn ID="_gcKey" runat="server" Field="AddressServiceKey" Header="Service Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcType" runat="server" Field="ServiceType" Header="Service"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcAccount" runat="server" Field="Account.Number" Header="Account"/>
<w:GridColumn ID="_gcStart" runat="server" Field="StartDate" Header="Start"/>
<w:GridColumn ID="_gcEnd" runat="server" Field="EndDate" Header="End"/>
</w:Grid>
