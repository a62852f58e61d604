using System;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;

using Welririx.UI.Web.Controls;

using Welririx.Property;
using Welririx.Resources;
using Welririx.CRM;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists service requests where the contact, or one of its duplicates, is the primary caller.
	/// </summary>
	public class ContactServiceRequestApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "ServiceRequest";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ContactServiceRequest.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Contact key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Service Requests
			CompList.Add("Welririx.CRM.ServiceRequestCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
            IServiceRequestCollection requests = (IServiceRequestCollection)CompList.GetByID(_CompListId);
			return LoadData((int)this.Key, requests);
		}

        /// <summary>
        /// The returned result is the request query's; an identity load failure is replaced by it.
        /// </summary>
        private static Result LoadData(int key, IServiceRequestCollection requests)
		{
			Result result = Result.Success;

			IContactIdentity id = (IContactIdentity) ServerApplication.NewComponent("Welririx.Resources.ContactIdentity", requests.UserInfo);
			id.IdentityKey = key;
			result += id.LoadByKey();

			int pKey = id.UltimatePrimaryDuplicate.IdentityKey;

			DBOperativeCollection dbOps = new DBOperativeCollection();

            dbOps.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.CustomerCalls.Contact.Identity",
                pKey));
            dbOps.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.CustomerCalls.Contact.Identity.PrimaryDuplicate",
                pKey));
			IDOpNestCollection orDops = new IDOpNestCollection(dbOps, Concatinator.or, Concatinator.and);

			dbOps = new DBOperativeCollection();
			dbOps.Add(orDops);
            // ANDed with the contact condition, so a request where the contact only appears as a
            // secondary caller is not listed.
            dbOps.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.CustomerCalls.IsPrimaryCaller", "Y"));
            result = requests.Load(dbOps);
            return result;
        }

        /// <summary>
        /// Handle grid zoom event
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Result</returns>
        public virtual Result OnGridZoom(int key)
		{	
			Result result = Result.Success;
			result = OpenApplet("Welririx.CRM.SRInfoViewerChildApplet", key);
			return result; 
		}

		/// <summary>
		/// Abstract method that gets the number of data available for the child applet.
		/// </summary>
		/// <param name="key">Key, typically the key of the currently selected item in the portal applet.</param>
		/// <param name="result">Result value, holds the return value of this method.  This parameter is passed by reference.</param>
		/// <returns>Result. Returns true if the call succeeds without an error.</returns>
		public override Result GetDataCount(string key, int[] result)
		{	
			Result r;
			try
			{
                IServiceRequestCollection requests = NewComponent<IServiceRequestCollection>();
				r = LoadData(int.Parse( key ), requests);

				int totalCount;
				requests.TryGetTotalCount(true, out totalCount);
				result[0] = totalCount;
			}
			catch (Exception e)
			{
				r = new Result(-1, ResultSeverity.Error, e);
			}
			return r; 
		}
	}
}
