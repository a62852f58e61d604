/*
 * Shows the address links of one property in a registered component list and counts them for a
 * key. InitViewEx registers the list under its ID, and InitialLoad fetches it. LoadData sets its
 * property key and loads it. GetDataCount loads a new collection the same way and reads back its
 * total.
 */
using System;
using Welririx.Presentation;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Address attached to the given Property.
	/// </summary>
	public class PropertyAddressApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "PropertyAddressLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/PropertyAddress.ascx"; }
		}

		public override Result InitViewEx(object key, string uccid)
		{
			CompList.Add(typeof(PropertyAddressLinkCollection).FullName, _CompListId);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;

			IPropertyAddressLinkCollection links = (IPropertyAddressLinkCollection)CompList.GetByID(_CompListId);
			r = LoadData((int)Key, links);
			return r;
		}

		private Result LoadData(int key, IPropertyAddressLinkCollection links)
		{
			Result result = Result.Success;
			// The property key is set on the collection before Load runs.
			links.PropertyKey = key;
			result = links.Load();
			return result;
		}

		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			// Opens the address applet for the key the grid passes in.
			r = OpenApplet(BrowserApps.Address, key);
			return r;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result r = Result.Success;
			try
			{
				IPropertyAddressLinkCollection links = this.NewComponent<IPropertyAddressLinkCollection>();
				r = LoadData(int.Parse(key), links);
				// The total from the loaded collection is written into result[0].
				links.TryGetTotalCount(true, ref result[0]);
			}
			catch (Exception ex)
			{
				// Any exception, such as int.Parse failing on a non-numeric key, becomes an error
				// Result with code -1.
				r = new Result(-1L, ResultSeverity.Error, ex);
			}
			return r;
		}

	}
}
