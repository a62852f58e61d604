// Stand-in for the WorkManagement module (Welririx.WorkManagement): work orders.
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
  public interface IWorkOrder : IComponent
  {
    int WorkOrderNumber { get; }
  }

  public interface IWorkOrderCollection : IComponentCollection
  {
    int Address { set; }
  }

  public class WorkOrder : Component, IWorkOrder
  {
    public int WorkOrderNumber { get { return Int("WorkOrderNumber"); } }
  }

  public class WorkOrderCollection : ComponentCollection, IWorkOrderCollection
  {
    public int Address { set { Filter("Address", value); } }
  }
}
