namespace Welririx.Core.Browser
{
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;
	using Welririx.Property;
	using System;

	/// <summary>
	/// Summary description for AddressParcelApplet .
	/// </summary>
	public class AddressParcelApplet : BrowserChildAppletBase
	{
		#region Public Methods
		public AddressParcelApplet()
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
				return this.PagePath + "/ChildApplets/AddressParcel.ascx";
			}
		}
		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			// Registered before base InitViewEx so the collection can be fetched by id in
			// InitialLoad.
			this.CompList.Add("Welririx.Property.AddressParcelLinkCollection", AddressParcelApplet._CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		protected override Result InitialLoad()
		{
			IAddressParcelLinkCollection linkList = (IAddressParcelLinkCollection) this.CompList.GetByID(AddressParcelApplet._CompListId);
			// The collection registered in InitViewEx is loaded in place, so the grid reads it
			// without a copy.
			return this.LoadData((int)Key, linkList);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="links">The collection to load</param>
		private Result LoadData(int key, IAddressParcelLinkCollection links)
		{
			// The address key must be set before Load, because it is the filter for the query.
			links.Address = key;
			Result result = links.Load();
			return result;
		}

		/// <summary>
		/// Double-click on parent entity to zoom in
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			result = this.OpenApplet(Constants.APPLET_PARCELBROWSER, new object[] { key } );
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
			IAddressParcelLinkCollection list = null;
			try
			{
				// A fresh collection is used so counting does not touch the collection the grid
				// shows.
				list = NewComponent<IAddressParcelLinkCollection>();
				returnResult = LoadData(int.Parse(key), list);
				// The total count is asked for after the load; any exception, including a bad key
				// from int.Parse, becomes a failure result.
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
		private static readonly string _CompListId = "AddressParcelLink";
		#endregion
	}
}
