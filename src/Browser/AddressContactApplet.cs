namespace Welririx.Core.Browser
{
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Property;
	using System;

	/// <summary>
	/// Summary description for AddressContactApplet .
	/// </summary>
	public class AddressContactApplet : BrowserChildAppletBase
	{
		#region Public Methods
		public AddressContactApplet()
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
				return this.PagePath + "/ChildApplets/AddressContact.ascx";
			}
		}

		/// <summary>
		/// InitView
		/// </summary>
		/// <returns>A <code>Result</code> indicating the success/failure state of this method</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			// Both collections share a type but need distinct ids so current and previous links
			// are kept apart; they must be registered before the base InitViewEx runs.
			this.CompList.Add("Welririx.Property.AddressContactLinkCollection", AddressContactApplet._CompListIdCurrent);
			this.CompList.Add("Welririx.Property.AddressContactLinkCollection", AddressContactApplet._CompListIdPrevious);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Query DB at first time
		/// </summary>
		protected override Result InitialLoad()
		{
			IAddressContactLinkCollection linksCurrent = (IAddressContactLinkCollection) this.CompList.GetByID(AddressContactApplet._CompListIdCurrent);
			IAddressContactLinkCollection linksPrevious = (IAddressContactLinkCollection) this.CompList.GetByID(AddressContactApplet._CompListIdPrevious);
			
			// Key is cast to int, so the applet only works when its key is an integer address key.
			return this.LoadData((int)Key, linksCurrent, linksPrevious);
		}

		/// <summary>
		/// Load business model from DBMS and save it in relative objects that can be read by others
		/// </summary>
		/// <param name="key">Address key</param>
		/// <param name="current">Receives the current owner or occupant links</param>
		/// <param name="previous">Receives the other links</param>
		private Result LoadData(int key, IAddressContactLinkCollection current, IAddressContactLinkCollection previous)
		{
			Result result = Result.Success;

			IAddressContactLinkCollection linkList = (IAddressContactLinkCollection) this.NewComponent("Welririx.Property.AddressContactLinkCollection");
			linkList.Address = key;
			// Links are loaded into a temporary list and then split, so each link lands in exactly
			// one of the two target collections.
			result = linkList.Load();

			if (result.IsSuccess)
			{
				foreach (IAddressContactLink item in linkList)
				{
					// Current owners or occupants go to the first list and every other link to the
					// second; the same link never appears in both.
					if (item.IsCurrentOwnerOrOccupant)
					{
						current.Add(item);
					}
					else
					{
						previous.Add(item);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Double-click on parent entity to zoom in
		/// </summary>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			result = this.OpenApplet(Constants.APPLET_CONTACTBROWSER, new object[] { key });
			return result;
		}

		/// <summary>
		/// Get how many entities are associated with this address
		/// </summary>
		/// <param name="key">Key</param>
		/// <param name="result">Result</param>
		public override Result GetDataCount(string key, int[] result)
		{
			// key is a Address key
			Result returnResult;
            IAddressContactLinkCollection linksCurrent = (IAddressContactLinkCollection)this.NewComponent("Welririx.Property.AddressContactLinkCollection");
			IAddressContactLinkCollection linksPrevious = (IAddressContactLinkCollection)this.NewComponent("Welririx.Property.AddressContactLinkCollection");
			returnResult = LoadData(int.Parse(key), linksCurrent, linksPrevious);
			// The count is the sum of both lists, which equals every link for the address; on load
			// failure both are empty and the count is 0.
			result[0] = linksCurrent.Count + linksPrevious.Count;
			return returnResult;
		}
		#endregion

		#region Member Variables
		private static readonly string _CompListIdCurrent = "AddressContactLink_Current";
		private static readonly string _CompListIdPrevious = "AddressContactLink_Previous";
		#endregion
	}
}
