namespace Welririx.Core.Browser
{
	using Welririx.CRM;
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;
	using Welririx.Core.Security;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Represents an applet that displays service requests associated with a
	/// given address
	/// </summary>
	public class AddressServiceRequestApplet : BrowserChildAppletBase
	{
		#region Public methods
		public AddressServiceRequestApplet() 
		{
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Overridable to provide name of ascx
		/// </summary>		
		/// <returns>ascx name</returns>
		protected override String PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/AddressServiceRequest.ascx";
			}
		}

		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			this.CompList.Add("Welririx.CRM.ServiceRequestCollection", AddressServiceRequestApplet._CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		/// <returns>A Result with the result of the operation</returns>
		protected override Result InitialLoad()
		{
			IServiceRequestCollection requests = (IServiceRequestCollection) this.CompList.GetByID(AddressServiceRequestApplet._CompListId);
			return this.LoadData((int)Key, requests);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="requests">Receives the service requests</param>
		/// <returns>A Result with the result of the operation</returns>
		private Result LoadData(int key, IServiceRequestCollection requests)
		{
			// Without the Asset Management permission only requests tied directly to the address
			// are loaded, and both asset queries are skipped.
			bool accessToAssetServiceRequest = this.HasAccess(0, "Asset Management");
			Result result = Result.Success;
			IServiceRequestCollection srList = (IServiceRequestCollection)this.NewComponent("Welririx.CRM.ServiceRequestCollection");

			if(result.IsSuccess) // to collect service request by address - not affected by lack of function security
			{
				srList.Address = key;
				// The direct address query runs regardless of function security.
				result += srList.Load();
			}

			IServiceRequestCollection srAssetList = (IServiceRequestCollection)this.NewComponent("Welririx.CRM.ServiceRequestCollection");
			DBOperativeCollection op;
			if(accessToAssetServiceRequest && result.IsSuccess)
			{
				op = new DBOperativeCollection();
				// First asset query: requests whose asset sits at this address.
				op.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.Asset.Address", key));
				result = srAssetList.Load(op);
			}

			IServiceRequestCollection srAssetAddressesAddressList = (IServiceRequestCollection)this.NewComponent("Welririx.CRM.ServiceRequestCollection");
			if(accessToAssetServiceRequest && result.IsSuccess)
			{
				DBOperativeCollection opAssetAddresses = new DBOperativeCollection();
				// Second asset query: requests whose asset lists this address among its asset
				// addresses.
				opAssetAddresses.Add(new IDOperativeByCommonID("CRM", "ServiceRequest.Asset.AssetAddresses.Address.AddressKey", key));
				result = srAssetAddressesAddressList.Load(opAssetAddresses);
			}

			if (result.IsSuccess)
			{
				// The target is cleared and rebuilt only when every load succeeded; on failure the
				// old contents stay.
				requests.Clear();
				// Duplicates are dropped by service request number, so a request found by several
				// queries appears once; the first list to contain it wins, in the order below.
				IDictionary<int, bool> addedNumbers = new Dictionary<int, bool>();

				//
				// From srAssetList
				//
				foreach(IServiceRequest item in srAssetList)
				{
					if(!addedNumbers.ContainsKey(item.ServiceRequestNumber))
					{
						requests.Add(item);
						addedNumbers.Add(item.ServiceRequestNumber, true);
					}
				}

				//
				// From srAssetAddressesAddressList
				//
				foreach(IServiceRequest item in srAssetAddressesAddressList)
				{
					if(!addedNumbers.ContainsKey(item.ServiceRequestNumber))
					{
						requests.Add(item);
						addedNumbers.Add(item.ServiceRequestNumber, true);
					}
				}

				//
				// From srList
				//
				foreach(IServiceRequest item in srList)
				{
					if(!addedNumbers.ContainsKey(item.ServiceRequestNumber))
					{
						requests.Add(item);
						addedNumbers.Add(item.ServiceRequestNumber, true);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The 'zoom' command implementation
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			result = this.OpenApplet(Constants.APPLET_SRINFOVIEWERCHILD, new object[] { key } );
			return result;
		}

		/// <summary>
		/// Get how many entities are associated with this address
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="result">Result</param>
		public override Result GetDataCount(string key, int[] result)
		{
			// key is an Address key
            Result returnResult;
			IServiceRequestCollection list = null;
			try
			{
				list = NewComponent<IServiceRequestCollection>();
				returnResult = LoadData(int.Parse(key), list);
				// The count is the merged, de-duplicated total, not the sum of the three queries.
				list.TryGetTotalCount(true, out result[0]);
			}
			catch(Exception ex)
			{
				returnResult = new Result(-1, ResultSeverity.Failure, ex);
			}

			return returnResult;
		}
		#endregion

		#region Member Variables
		private static readonly string _CompListId = "ServiceRequest";
		#endregion
	}
}
