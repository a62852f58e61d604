/*
 * Fills the property application grid for one property and counts that property's rows for a given
 * key. Both methods call the inherited LoadData with the "Property.PropertyKey" column path.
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
	/// Applet to called by the WebDatabaseContentProxy for the PropertyApplication."
	/// </summary>
	public class PropertyApplicationApplet : PropertyApplicationGridAppletBase
	{
        private static readonly string _GridId = "_gridPropertyApplicationLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/PropertyApplication.ascx"; }
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;
			Grid g = (Grid)this.FindControl(_GridId);
			DataTable d;
			r = this.LoadData((int)base.Key, out d, "Property.PropertyKey");
			// The table is added to the grid only after a successful load. Otherwise the failed
			// Result is returned.
			if (r.IsSuccess)
				r = g.State.AddData(d, true);
			return r;
		}

        public override Result GetDataCount(string key, int[] result)
		{
			Result r = Result.Success;
			DataTable d;
			// A non-integer key makes int.Parse throw, and nothing here catches it. The row count
			// is written to result[0].
			r = this.LoadData(int.Parse(key), out d, "Property.PropertyKey");
			result[0] = d.Rows.Count;
			return r;
		}
	}
}
