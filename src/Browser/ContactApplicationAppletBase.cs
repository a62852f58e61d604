/*
 * Builds a grid table of CDR applications linked to a contact and sends a clicked row to the
 * matching application viewer. LoadApplications gathers components for each product family the
 * current user is licensed for into one shared pair of primary and associated dictionaries. It
 * turns them into a table only if every load succeeded. AddColumns and GetTableRowData define a
 * 17-column layout that must stay aligned by index: a common helper fills the shared columns, and
 * one overload per application type fills key, name, status and dates. OnGridZoom splits the
 * composite key written into column 0 back into its parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.Core.Configuration;
using CDRBuilding = Welririx.CDR.Building;
using CDRUse = Welririx.CDR.Use;
using CDRPlanning = Welririx.CDR.Planning;
using CDRProject = Welririx.CDR.Project;

namespace Welririx.Core.Browser
{
	/// <summary>
    /// Base class of Contact Applications applet, includes common functionality for CDR, and CDR-PP apps.
	/// </summary>
    public abstract class ContactApplicationAppletBase : ContactCdrGridAppletBase
	{
        /// <summary>
        /// Separates the product family name from the numeric application key in column 0, as in
        /// BUILDING|42; OnGridZoom splits on the same character, so changing it affects both ends.
        /// </summary>
        private static readonly char _KeyDelimiter = '|';
        /// <summary>
        /// Resolved once for the type from the server enumeration configuration and used only to
        /// turn a product family into its display text for column 2.
        /// </summary>
        private static readonly EnumerationUtil _ProductTypes = ServerApplication.EnumerationsConfig.GetEnumerationUtil(typeof(Welririx.CDR.CDRProductFamily));

        #region LoadApplications
        /// <summary>
        /// Loads the cdr application data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="primaryKeyColumn">The primary key column.</param>
        /// <param name="table">The table.</param>
        /// <returns></returns>
        protected Result LoadApplications(object key, string primaryKeyColumn, out DataTable table)
        {
            Result result = Result.Success;

            // Both dictionaries are passed to every LoadData call below, so results from all
            // licensed families collect in the same pair before one table is built.
            IDictionary<int, IComponent> primary = new Dictionary<int, IComponent>();
            IDictionary<int, IComponent> associated = new Dictionary<int, IComponent>();

            // Each family is queried only when the user holds its server license; with no licenses
            // the result stays Success and empty dictionaries reach CreateTableFromComponents.
            if (CurrentUser.HasPurchasedServerLicense("CDR Building Permits"))
            {
                // Each call runs regardless of earlier outcomes; the results are merged with +=
                // and checked once afterward.
                result += LoadData(key, "Building",
                                "BuildingApplication", "Applicants",
                                primaryKeyColumn, "IsPrimaryApplicant",
                                primary, associated);
            }

            if (CurrentUser.HasPurchasedServerLicense("CDR Use"))
            {
                result += LoadData(key, "Use",
                               "UseApplication", "Applicants",
                               primaryKeyColumn, "IsPrimaryApplicant",
                               primary, associated);
            }
            if (CurrentUser.HasPurchasedServerLicense("CDR Planning"))
            {
                result += LoadData(key, "Planning",
                              "PlanningApplication", "Applicants",
                              primaryKeyColumn, "IsPrimaryApplicant",
                              primary, associated);
            }
            if (CurrentUser.HasPurchasedServerLicense("CDR Project"))
            {
                result += LoadData(key, "Project",
                              "ProjectApplication", "Applicants",
                              primaryKeyColumn, "IsPrimaryApplicant",
                              primary, associated);
            }

            // A failed load discards the gathered components and returns an empty table with no
            // columns, so the out table is assigned on both paths.
            if (result.IsSuccess)
            {
                result = CreateTableFromComponents(out table, primary, associated);
            }
            else
            {
                table = new DataTable();
            }

            return result;
        }

        /// <summary>
        /// Gets the table row data.
        /// </summary>
        /// <param name="isPrimary">if set to <c>true</c> [is primary].</param>
        /// <param name="component">The component.</param>
        /// <returns></returns>
        protected override object[] GetTableRowData(bool isPrimary, IComponent component)
        {
            // Seventeen slots, one per column added in AddColumns; any slot not written below
            // stays null.
            object[] values = new object[17];

            // Common columns are filled first; the type-specific overloads write only indexes 0,
            // 3, 5, 10, 11 and 12, so the two sets never overlap.
            GetCommonTableRowData(component, values, isPrimary);

            // Checks run project, planning, use, building in that order and the first match wins;
            // a component of none of these types gets only the common columns, leaving key, name,
            // status and the three date slots null.
            if (component is CDRProject.IProjectApplication)
            {
                GetTableRowData((CDRProject.IProjectApplication)component, values);
            }
            else if (component is CDRPlanning.IPlanningApplication)
            {
                GetTableRowData((CDRPlanning.IPlanningApplication)component, values);

            }
            else if (component is CDRUse.IUseApplication)
            {
                GetTableRowData((CDRUse.IUseApplication)component, values);
            }
            else if (component is CDRBuilding.IBuildingApplication)
            {
                GetTableRowData((CDRBuilding.IBuildingApplication)component, values);
            }

            return values;
        }

        /// <summary>
        /// Gets the table row data.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="values">The value of the table row.</param>
        private static void GetTableRowData(CDRPlanning.IPlanningApplication component, object[] values)
        {
            // Column 0 holds the composite key, such as PLANNING|7, which OnGridZoom parses back.
            values[0] = component.Application.CDRProductFamily.ToString()
                               + _KeyDelimiter + component.PlanningApplicationKey;
            values[3] = ""; // Project Phase hidden - no projectphase is CDRP.
            values[5] = component.PlanApplicationStatus;
            values[10] = component.ApplicationDateTime;
            // Planning fills the approved column (11) from ApprovedDateTime and puts the null date
            // default into the issued column (12).
            values[11] = component.ApprovedDateTime;
            values[12] = Welririx.Core.Business.NullDefault.DateTimeDefault;
        }

        /// <summary>
        /// Gets the table row data.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="values">The values.</param>
        private static void GetTableRowData(CDRProject.IProjectApplication component, object[] values)
        {
            values[0] = component.Application.CDRProductFamily.ToString()
                    + _KeyDelimiter + component.ProjectApplicationKey;
            values[3] = component.ProjectPhaseName;
            values[5] = component.ProjectApplicationStatus;
            values[10] = component.ApplicationDateTime;
            // The project overload leaves the approved column (11) at the null default and writes
            // ApprovedDateTime into the issued column (12).
            values[11] = Welririx.Core.Business.NullDefault.DateTimeDefault;
            values[12] = component.ApprovedDateTime;
        }

        /// <summary>
        /// Gets the table row data.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="values">The values.</param>
        private static void GetTableRowData(CDRUse.IUseApplication component, object[] values)
        {
            values[0] = component.Application.CDRProductFamily.ToString()
                    + _KeyDelimiter + component.UseApplicationKey;
            values[3] = component.ApplicationName;
            values[5] = component.UseApplicationStatus;
            values[10] = component.ApplicationDateTime;
            values[11] = Welririx.Core.Business.NullDefault.DateTimeDefault;
            // Use and building rows show ApplicationName in the name column and their permit issue
            // date in the issued column, with approved left at the null default.
            values[12] = component.PermitIssuedDateTime;
        }

        /// <summary>
        /// Gets the table row data.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="values">The values.</param>
        private static void GetTableRowData(CDRBuilding.IBuildingApplication component, object[] values)
        {
            values[0] = component.Application.CDRProductFamily.ToString()
                    + _KeyDelimiter + component.BuildingApplicationKey;
            values[3] = component.ApplicationName;
            values[5] = component.BuildingApplicationStatus;
            values[10] = component.ApplicationDateTime;
            values[11] = Welririx.Core.Business.NullDefault.DateTimeDefault;
            values[12] = component.PermitIssuedDateTime;
        }


        /// <summary>
        /// Gets the common table row data.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="values">The values.</param>
        /// <param name="isPrimary">if set to <c>true</c> [is primary].</param>
        private static void GetCommonTableRowData(IComponent component, object[] values, bool isPrimary)
        {
            values[1] = component.GetProperty("Application.ApplicationNumber");
            // The family is read through a property path and cast back to the enum before the
            // lookup, so the property must hold a CDRProductFamily value or the cast throws.
            values[2] = _ProductTypes.GetDisplayText((Welririx.CDR.CDRProductFamily)component.GetProperty("Application.CDRProductFamily"));

            values[4] = component.GetProperty("ApplicationType");
            values[6] = component.GetProperty("WorkType");
            values[7] = component.GetProperty("OccupancyType");
            values[8] = component.GetProperty("ProcessState.Code");
            // The caller's isPrimary flag is shown as yes or no text rather than a boolean.
            values[9] = BrowserAppletUtils.GetYesOrNoText(isPrimary);
            values[13] = component.GetProperty("FinalizedDateTime");
            values[14] = component.GetProperty("TemporaryCOOIssuedDateTime");
            values[15] = component.GetProperty("COOIssuedDateTime");
            values[16] = component.GetProperty("ExpireDateTime");
        }
        #endregion

        #region AddColumns
        /// <summary>
        /// Adds the columns.
        /// </summary>
        /// <param name="table">The table.</param>
        protected override void AddColumns(DataTable table)
        {
            // Column order must match the value indexes in GetTableRowData, from _gcKey at slot 0
            // to _gcExpired at slot 16; each column is added without a type and so holds strings.
            table.Columns.Add("_gcKey");
            table.Columns.Add("_gcNumber");
            table.Columns.Add("_gcProduct");
            table.Columns.Add("_gcName");
            table.Columns.Add("_gcType");
            table.Columns.Add("_gcStatus");
            table.Columns.Add("_gcWorkType");
            table.Columns.Add("_gcOccupancy");
            table.Columns.Add("_gcMilestone");
            table.Columns.Add("_gcIsPrimary");
            table.Columns.Add("_gcProcessed");
            table.Columns.Add("_gcApproved");
            table.Columns.Add("_gcIssued");
            table.Columns.Add("_gcFinal");
            table.Columns.Add("_gcTempCOO");
            table.Columns.Add("_gcCOO");
            table.Columns.Add("_gcExpired");
        }
        #endregion

        #region OnGridZoom
        /// <summary>
        /// Called when the link has been navigated to. Opens the correct Viewer page with a key to make a
        /// query on loading of the view page.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public Result OnGridZoom(string key)
        {
            Result result = Result.Success;
            // Expects the product|key form from column 0; for BUILDING|42 the split gives BUILDING
            // and 42, the name is parsed back to the enum and 42 becomes the viewer key.
            string[] keyset = key.Split(_KeyDelimiter);
            string product = keyset[0];
            // The key must contain the delimiter followed by an integer, otherwise the indexing or
            // Int32.Parse throws.
            int applicationKey = Int32.Parse(keyset[1]);

            Welririx.CDR.CDRProductFamily productFamily 
                = (Welririx.CDR.CDRProductFamily)Enum.Parse(typeof(Welririx.CDR.CDRProductFamily), product);

            // Subdivisions open the Use viewer; a family not listed here leaves result at Success
            // and opens nothing.
            switch (productFamily)
            {
                case Welririx.CDR.CDRProductFamily.BUILDING:
                    result = OpenApplet("Welririx.CDR.Building.BldgApplicationViewerApplet", applicationKey, false);
                    break;
                case Welririx.CDR.CDRProductFamily.PLANNING:
                    result = OpenApplet("Welririx.CDR.Planning.PlanApplicationViewerApplet", applicationKey, false);
                    break;
                case Welririx.CDR.CDRProductFamily.PROJECTS:
                    result = OpenApplet("Welririx.CDR.Project.ProjApplicationViewerApplet", applicationKey, false);
                    break;
                case Welririx.CDR.CDRProductFamily.SUBDIVISIONS:
                    result = OpenApplet("Welririx.CDR.Use.UseApplicationViewerApplet", applicationKey, false);
                    break;
            }

            return result;
        }
        #endregion
    }
}
