<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ParcelServiceRequest" %>
<w:Grid ID="_gridServiceRequest" runat="server" CompList="ServiceRequest">
<w:GridColumn ID="_gcKey" runat="server" Field="ServiceRequestNumber" Header="Number" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcType" runat="server" Field="RequestType" Header="Type"/>
<w:GridColumn ID="_gcDescription" runat="server" Field="Description" Header="Description"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcDate" runat="server" Field="RequestDate" Header="Requested"/>
<w:GridColumn ID="_gcAddress" runat="server" Field="Address.DisplayText" Header="Address"/>
</w:Grid>
