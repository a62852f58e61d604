namespace Welririx.Core.Browser
{
	using Welririx.Billing;
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data.Paging;
	using System;

	/// <summary>
	/// Summary description for AddressServiceApplet.
	/// </summary>
	public class AddressServiceApplet : BrowserChildAppletBase
	{
		#region Public Methods
		public AddressServiceApplet()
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
				return this.PagePath + "/ChildApplets/AddressService.ascx";
			}
		}
		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			this.CompList.Add("Welririx.Billing.AddressServiceCollection", AddressServiceApplet._CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		protected override Result InitialLoad()
		{
			IAddressServiceCollection services = (IAddressServiceCollection) this.CompList.GetByID(AddressServiceApplet._CompListId);
			return LoadData((int)Key, services);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="services">The collection to load</param>
		private static Result LoadData(int key, IAddressServiceCollection services)
		{
			// The address filter must be set before LoadAddressServices.
			services.Address = key;

			// LoadAddressServices is used here instead of a plain Load.
			Result result = services.LoadAddressServices();
			return result;
		}

		/// <summary>
		/// Occurs when the zoom is clicked
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			// The services screen gets the key and a second argument of 1.
			result = this.OpenApplet(Constants.APPLET_MANAGEADDRESSSERVICES, new object[] { key, 1 } );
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
			IAddressServiceCollection list = null;
			try
			{
				// The count uses a separate collection from the grid.
				list = NewComponent<IAddressServiceCollection>();
				returnResult = LoadData(int.Parse(key), list);
				list.TryGetTotalCount(true, out result[0]);
			}
			catch(Exception ex)
			{
				// Failures, including int.Parse errors, become a -1 failure result.
				returnResult = new Result(-1, ResultSeverity.Failure, ex);
			}

			return returnResult;
		}
		#endregion

		#region Member Variables
		private static readonly string _CompListId = "AddressService";
		#endregion
	}
}
