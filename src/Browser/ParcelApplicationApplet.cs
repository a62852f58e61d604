/*
 * Fills the parcel application grid for one parcel and counts that parcel's rows for a given key.
 * Both methods call the inherited LoadData with the "Parcel.ParcelKey" column path.
 */
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.Utils;
using Welririx.Presentation;
using System.Data;
using Welririx.LangRes;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Applet to called by the WebDatabaseContentProxy for the ParcelApplication."
	/// </summary>
	public class ParcelApplicationApplet : PropertyApplicationGridAppletBase
	{
        private static readonly string _GridId = "_gridParcelApplicationLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/ParcelApplication.ascx"; }
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;
			Grid g = (Grid)this.FindControl(_GridId);
			DataTable d;
			// The table is handed to the grid only when the load succeeds. On failure, the failed
			// Result is returned and the grid is left as it was.
			r = this.LoadData((int)base.Key, out d, "Parcel.ParcelKey");
			if (r.IsSuccess)
				r = g.State.AddData(d, true);
			return r;
		}

        public override Result GetDataCount(string key, int[] result)
		{
			Result r = Result.Success;
			DataTable d;
			// A key that is not an integer makes int.Parse throw, and nothing here catches it. The
			// count goes into result[0], so the caller's array needs at least one slot.
			r = this.LoadData(int.Parse(key), out d, "Parcel.ParcelKey");
			result[0] = d.Rows.Count;
			return r;
		}
	}
}
