/*
 * Lists the parcels linked to a property, one entry per distinct parcel, and counts them. LoadData
 * loads every property-parcel link into a scratch collection. It then copies only the first link
 * for each parcel key into the target list, which InitViewEx registered and InitialLoad fetches by
 * ID. GetDataCount applies the same filtering to a new collection.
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
	/// Parcels attached to the given Property
	/// </summary>
	public class PropertyParcelApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "PropertyParcelLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/PropertyParcel.ascx"; }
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

		private Result LoadData(int key, IProperty_ParcelCollection links)
		{
			Result result = Result.Success;
			IProperty_ParcelCollection all = (IProperty_ParcelCollection)this.NewComponent(typeof(Property_ParcelCollection).FullName);
			all.PropertyKey = key;
			result = all.Load();
			// The target is emptied first, so rows from an earlier load are not kept alongside the
			// new ones.
			links.Clear();
			// Records the parcel keys already copied. For example, links to parcels 7, 7 and 9
			// leave two entries: the first link for 7 and the link for 9.
			System.Collections.Generic.IDictionary<int, bool> keyCol = new System.Collections.Generic.Dictionary<int, bool>();
			foreach (IProperty_Parcel l in all)
			{
				if (!keyCol.ContainsKey(l.ParcelKey.ParcelKey))
				{
					keyCol[l.ParcelKey.ParcelKey] = true;
					links.Add(l);
				}
			}
			// The load's Result is returned after the copy loop has run over whatever the scratch
			// collection holds.
			return result;
		}

		/// <summary>
		/// Opens the parcel applet given the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Welririx.Core.Business.Result</returns>
		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			r = OpenApplet(BrowserApps.Parcel, key);
			return r;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result r;
			try
			{
				IProperty_ParcelCollection links = this.NewComponent<IProperty_ParcelCollection>();
				r = LoadData(int.Parse(key), links);
				// The total written into result[0] is taken from the de-duplicated list, not from
				// the raw links.
				links.TryGetTotalCount(true, ref result[0]);
			}
			catch (Exception ex)
			{
				// Any exception, including int.Parse failing on a non-numeric key, is returned as
				// an error Result with code -1.
				r = new Result(-1L, ResultSeverity.Error, ex);
			}
			return r;
		}
	}
}
