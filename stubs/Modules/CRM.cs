// Stand-in for the CRM module (Welririx.CRM): service requests and their customer calls.
using Welririx.Core.Business;

namespace Welririx.CRM
{
  public interface IServiceRequest : IComponent
  {
    int ServiceRequestNumber { get; }
  }

  public interface IServiceRequestCollection : IComponentCollection
  {
    int Address { set; }
    int Parcel { set; }
  }

  public class ServiceRequest : Component, IServiceRequest
  {
    public int ServiceRequestNumber { get { return Int("ServiceRequestNumber"); } }
  }

  public class ServiceRequestCollection : ComponentCollection, IServiceRequestCollection
  {
    public int Address { set { Filter("Address", value); } }
    public int Parcel { set { Filter("Parcel", value); } }
  }
}
