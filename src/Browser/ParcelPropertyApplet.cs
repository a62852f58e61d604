/*
 * Lists the property links of one parcel and counts them for a key. InitViewEx registers a link
 * collection under its ID, and InitialLoad fetches it. LoadData sets the collection's parcel key
 * and loads it. GetDataCount does the same with a new collection and reads back its total.
 */
using System;

using Welririx.Core.Business;
using Welririx.Presentation;
using Welririx.LangRes;
using Welririx.UI.Web.Controls;
using Welririx.Property;

namespace Welririx.Core.Browser
{

	/// <summary>
	/// Property_Parcel attached to the given Parcel
	/// </summary>
	public class ParcelPropertyApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "PropertyParcelLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/ParcelProperty.ascx"; }
		}

		public override Result InitViewEx(object key, string uccid)
		{
			this.CompList.Add(typeof(Property_ParcelCollection).FullName, _CompListId);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			IProperty_ParcelCollection links = (IProperty_ParcelCollection)this.CompList.GetByID(_CompListId);
			result = LoadData((int)Key, links);
			return result;
		}

		private static Result LoadData(int key, IProperty_ParcelCollection links)
		{
			Result result = Result.Success;
			// The parcel key is assigned before Load, and the Result of Load is what the caller
			// gets.
			links.ParcelKey = key;
			result = links.Load();
			return result;
		}

		/// <summary>
		/// Opens the property applet given the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Welririx.Core.Business.Result</returns>
		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			// Opens the property applet for the key passed in by the grid.
			r = OpenApplet(BrowserApps.Property, key);
			return r;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result r;
			try
			{
				IProperty_ParcelCollection links = this.NewComponent<IProperty_ParcelCollection>();
				r = LoadData(int.Parse(key), links);
				// TryGetTotalCount writes into result[0]. Its own return value is not kept, so
				// only the Result from LoadData or the catch block is returned.
				links.TryGetTotalCount(true, ref result[0]);
			}
			catch (Exception ex)
			{
				// Any exception, such as int.Parse failing on a non-numeric key, becomes an error
				// Result with code -1 instead of escaping.
				r = new Result(-1L, ResultSeverity.Error, ex);
			}
			return r;
		}
	}
}
