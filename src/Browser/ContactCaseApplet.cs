/*
 * Fills the contact's case grid from the table built by LoadApplications, matching cases through
 * their contacts' Contact.Identity, and reports that table's row count as the data count.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web.Controls;

using System.Data;
using System.Web;
using CDR = Welririx.CDR;

namespace Welririx.Core.Browser
{
    public class ContactCaseApplet : ContactCaseAppletBase
    {
        private static readonly string _GridId = @"_gridContactCaseLink";

        protected override string PageUrl
        {
            get
            {
                return this.PagePath + @"/ChildApplets/ContactCase.ascx";
            }
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            Grid grid = (Grid)FindControl(_GridId);

            DataTable table;
            result = this.LoadApplications(Key, @"Contact.Identity", out table);
            if (result.IsSuccess)
            {
                result = grid.State.AddData(table, true);
            }

            return result;
        }

        public override Result GetDataCount(string key, int[] result)
        {
            DataTable table;
            // On failure LoadApplications still returns an empty table, so the count becomes 0;
            // int.Parse has no try block around it here, so an unparsable key throws to the
            // caller.
            Result res = this.LoadApplications(int.Parse(key), @"Contact.Identity", out table);
            result[0] = table.Rows.Count;
            return res;

        }
    }
}
