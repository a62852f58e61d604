namespace Welririx.Core.Browser
{
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;
	using Welririx.Core.Security;
	using Welririx.WorkManagement;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Summary description for AddressWorkOrderApplet.
	/// </summary>
	public class AddressWorkOrderApplet : BrowserChildAppletBase
	{
		#region Public Methods
		public AddressWorkOrderApplet()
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
				return this.PagePath + "/ChildApplets/AddressWorkOrder.ascx";
			}
		}

		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			this.CompList.Add("Welririx.WorkManagement.WorkOrderCollection", AddressWorkOrderApplet._CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		protected override Result InitialLoad()
		{
			IWorkOrderCollection workOrderList = (IWorkOrderCollection) this.CompList.GetByID(AddressWorkOrderApplet._CompListId);
			return this.LoadData((int)Key, workOrderList);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="workOrderList">Receives the work orders</param>
		private Result LoadData(int key, IWorkOrderCollection workOrderList)
		{
			// Without the Asset Management permission only work orders tied directly to the
			// address are loaded.
			bool accessToAssetWO = this.HasAccess(0, "Asset Management");
			Result result = Result.Success;
			IWorkOrderCollection woDBAddressList = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
			if(result.IsSuccess)
			{
				woDBAddressList.Address = key;
				result += woDBAddressList.Load();
			}
			
			IWorkOrderCollection woDBAssetAddressesAddressList = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
			DBOperativeCollection op;
			if(accessToAssetWO && result.IsSuccess)
			{
				op = new DBOperativeCollection();
				// This query matches the asset-address link path.
				op.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.AssetAddresses.Address.AddressKey", key));
				result = woDBAssetAddressesAddressList.Load(op);

			}

			IWorkOrderCollection woDBAssetAddressList = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
			if(accessToAssetWO && result.IsSuccess)
			{
				DBOperativeCollection opAssetAddress = new DBOperativeCollection();
				// This query matches work orders whose asset is at the address directly.
				opAssetAddress.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.Asset.Address", key));
				result = woDBAssetAddressList.Load(opAssetAddress);
			}

			if (result.IsSuccess)
			{
				// The target is cleared and rebuilt only when every load succeeded.
				workOrderList.Clear();
				// Work orders are de-duplicated by work order number, and earlier loops take
				// priority: first the direct asset address, then the asset-address links, then the
				// address itself.
				IDictionary<int, bool> addedNumbers = new Dictionary<int, bool>();

				//
				// From woDBAssetAddressList
				//
				foreach(IWorkOrder item in woDBAssetAddressList)
				{
					if(!addedNumbers.ContainsKey(item.WorkOrderNumber))
					{
						workOrderList.Add(item);
						addedNumbers.Add(item.WorkOrderNumber, true);
					}
				}

				//
				// From woDBAssetAddressesAddressList
				//
				foreach(IWorkOrder item in woDBAssetAddressesAddressList)
				{
					if(!addedNumbers.ContainsKey(item.WorkOrderNumber))
					{
						workOrderList.Add(item);
						addedNumbers.Add(item.WorkOrderNumber, true);
					}
				}

				//
				// From woDBAddressList
				//
				foreach(IWorkOrder item in woDBAddressList)
				{
					if(!addedNumbers.ContainsKey(item.WorkOrderNumber))
					{
						workOrderList.Add(item);
						addedNumbers.Add(item.WorkOrderNumber, true);
					}
				}
			}

			return result;
		}
	
		/// <summary>
		/// Occurs when the zoom is clicked
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			result = this.OpenApplet(Constants.APPLET_WORKORDERVIEWER, new object[] { key } );
			return result;
		}

		/// <summary>
		/// Get how many entities are associated with this address
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="result">Result</param>
		public override Result GetDataCount(string key, int[] result)
		{
			// key is an Address
            Result objResult;
			IWorkOrderCollection workOrderList = null;
			try
			{
				workOrderList = NewComponent<IWorkOrderCollection>();
				objResult = LoadData(int.Parse(key), workOrderList);
				// The count reflects the merged, de-duplicated list.
				workOrderList.TryGetTotalCount(true, out result[0]);
			}
			catch(Exception ex)
			{
				// Any exception, such as a bad key, becomes a failure result.
				objResult = new Result(-1, ResultSeverity.Failure, ex);
			}

			return objResult;
		}
		#endregion

		#region Member Variables
		private static readonly string _CompListId = "WorkOrder";
		#endregion
	}
}
