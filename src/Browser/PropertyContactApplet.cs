/*
 * Lists the contacts of one property from a registered component collection and counts them for a
 * key. InitViewEx registers the collection under its ID, and InitialLoad fetches it by that ID.
 * The static LoadData sets its property key and loads it. GetDataCount repeats the load on a new
 * collection.
 */
using System;
using System.Data.SqlClient;

using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Logger;
using Welririx.Core.Security;
using Welririx.Core.Utils;
using Welririx.LangRes;
using Welririx.Presentation;
using Welririx.Property;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Contacts attached to the given Property.
	/// </summary>
	public class PropertyContactApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "PropertyContactLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/PropertyContact.ascx"; }
		}

		public override Result InitViewEx(object key, string uccid)
		{
			this.CompList.Add(typeof(PropertyInformationContactCollection).FullName, _CompListId);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;

			IPropertyInformationContactCollection contacts = (IPropertyInformationContactCollection)CompList.GetByID(_CompListId);
			r = LoadData((int)Key, contacts);
			return r;
		}

		private static Result LoadData(int key, IPropertyInformationContactCollection contacts)
		{
			// The property key is assigned before Load, and the Result of Load is returned
			// directly.
			contacts.PropertyKey = key;
			Result result = contacts.Load();
			return result;
		}

		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;

			// Opens the contact applet for the key handed over by the grid.
			r = OpenApplet(BrowserApps.Contact, key);

			return r;
		}
				
		public override Result GetDataCount(string key, int[] result)
		{
			Result r;
			try
			{
				IPropertyInformationContactCollection links = this.NewComponent<IPropertyInformationContactCollection>();
				r = LoadData(int.Parse(key), links);
				// TryGetTotalCount writes the total into result[0]. Its return value is not used.
				links.TryGetTotalCount(true, ref result[0]);
			}
			catch (Exception ex)
			{
				// Any exception, including int.Parse failing on a bad key, is returned as an error
				// Result with code -1.
				r = new Result(-1L, ResultSeverity.Error, ex);
			}
			return r;
		}
	}
}
