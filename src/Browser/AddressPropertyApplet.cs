namespace Welririx.Core.Browser
{
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Data.Paging;
	using Welririx.Property;
	using System;

	/// <summary>
	/// Summary description for AddressPropertyApplet .
	/// </summary>
	public class AddressPropertyApplet : BrowserChildAppletBase
	{
		#region Public Methods
		public AddressPropertyApplet()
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
				return this.PagePath + "/ChildApplets/AddressProperty.ascx";
			}
		}
		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			// The collection id must match the one read in InitialLoad.
			this.CompList.Add("Welririx.Property.PropertyAddressLinkCollection", AddressPropertyApplet._CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		protected override Result InitialLoad()
		{
			IPropertyAddressLinkCollection linkList = (IPropertyAddressLinkCollection) this.CompList.GetByID(AddressPropertyApplet._CompListId);
			// Key is cast to int, so it must be an integer address key.
			return LoadData((int)Key, linkList);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="links">The collection to load</param>
		private static Result LoadData(int key, IPropertyAddressLinkCollection links)
		{
			// The property links here filter by AddressKey, where the parcel links use Address.
			links.AddressKey = key;
			Result result = links.Load();
			return result;
		}

		/// <summary>
		/// Occurs when the zoom is clicked
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			result = this.OpenApplet(Constants.APPLET_PROPERTYBROWSER, new object[] { key } );
			return result;
		}

		/// <summary>
		/// Get how many entities are associated with this address
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="result">Result</param>
		public override Result GetDataCount(string key, int[] result)
		{
			// key is an address key
			Result returnResult;
			IPropertyAddressLinkCollection list = null;
			try
			{
				// The count uses its own collection and leaves the displayed one unchanged.
				list = NewComponent<IPropertyAddressLinkCollection>();
				returnResult = LoadData(int.Parse(key), list);
				list.TryGetTotalCount(true, out result[0]);
			}
			catch(Exception ex)
			{
				// Any exception, such as a non-numeric key, is turned into a failure result rather
				// than thrown.
				returnResult = new Result(-1, ResultSeverity.Failure, ex);
			}

			return returnResult;
		}
		#endregion

		#region Member Variables
		private static readonly string _CompListId = "PropertyAddressLink";
		#endregion
	}
}
