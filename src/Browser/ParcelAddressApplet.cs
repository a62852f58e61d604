using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists the addresses linked to a parcel.
	/// </summary>
	public class ParcelAddressApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "ParcelAddressLink";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ParcelAddress.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Parcel key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Parcel Address Link
			CompList.Add("Welririx.Property.AddressParcelLinkCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			IAddressParcelLinkCollection links = (IAddressParcelLinkCollection) CompList.GetByID(_CompListId);
			return LoadData((int)this.Key, links);
		}

		/// <summary>
		/// Loads by setting the Parcel filter on the collection; there is no duplicate-contact
		/// handling here because the key is a parcel.
		/// </summary>
		private static Result LoadData(int key, IAddressParcelLinkCollection links)
		{
			Result result = Result.Success;

			links.Parcel = key;
			result = links.Load();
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
			result = OpenApplet("Welririx.Core.AddressBrowserApplet", key);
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
				IAddressParcelLinkCollection links = NewComponent<IAddressParcelLinkCollection>();
				r = LoadData(int.Parse(key), links);

				int totalCount;
				links.TryGetTotalCount(true, out totalCount);
				result[0] = totalCount;
			}
			catch(Exception e)
			{
				r = new Result(-1, ResultSeverity.Error, e);
			}
			return r; 
		}

	}
}
