/*
 * Lists the CDR applications tied to one address. It relies on the inherited table builder, keyed
 * on the "Address.AddressKey" column. InitialLoad pushes the built table into the grid control
 * found by id. GetDataCount loads the same table only to count its rows.
 */
namespace Welririx.Core.Browser
{
    using System.Data;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.UI.Web.Controls;
    using Welririx.Core.UI;
    using Welririx.CDR;
    using Welririx.CDR.Building;
    using Welririx.CDR.Planning;
    using Welririx.CDR.Project;
    using Welririx.CDR.Use;
    using Welririx.Core.Configuration;
    using Welririx.Diagnostics;


    public class AddressApplicationApplet : PropertyApplicationGridAppletBase
    {
        private static readonly string _GridId = "_gridAddressApplicationLink";

        protected override string PageUrl
        {
            get { return PagePath + "/ChildApplets/AddressApplication.ascx"; }
        }

        protected override Result	InitialLoad	()
        {
            Result				result;
            Grid				grid;
            DataTable			table;

            result	= Result.Success;
            grid	= (Grid) FindControl(_GridId);

            result	= LoadData( (int)this.Key, out table, "Address.AddressKey" );
            if (result.IsSuccess)
            {
                // The grid is filled only after a successful load. On failure it is left as it
                // was, and the failing Result is returned.
                result	= grid.State.AddData( table, true );
            }

            return result;
        }

        public override Result GetDataCount(string key,int[] result)
        {
            Result result1 = Result.Success;
            DataTable table;

            result1	= LoadData( int.Parse(key), out table, "Address.AddressKey" );

            // LoadData always assigns the table, handing back an empty one on failure, so a failed
            // load counts 0. A non-numeric key makes int.Parse throw here, because nothing in this
            // method catches it.
            result[0]	= table.Rows.Count;

            return result1;
        }
    }
}
