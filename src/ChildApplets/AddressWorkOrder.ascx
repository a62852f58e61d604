<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressWorkOrder" %>
<w:Grid ID="_gridWorkOrder" runat="server" CompList="WorkOrder">
<w:GridColumn ID="_gcKey" runat="server" Field="WorkOrderNumber" Header="Number" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcType" runat="server" Field="WorkType" Header="Work Type"/>
<w:GridColumn ID="_gcDescription" runat="server" Field="Description" Header="Description"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcCreated" runat="server" Field="CreatedDate" Header="Created"/>
<w:GridColumn ID="_gcCompleted" runat="server" Field="CompletedDate" Header="Completed"/>
</w:Grid>
