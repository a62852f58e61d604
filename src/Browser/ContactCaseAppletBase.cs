/*
 * Turns the cases linked to a contact into a grid table. LoadApplications asks the shared base
 * loader to split cases into primary and other links by the IsPrimaryContact flag. It then has the
 * base build rows through the GetTableRowData and AddColumns overrides defined here.
 */
using System.Collections.Generic;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Data;
using System.Web;
using CDR = Welririx.CDR;

namespace Welririx.Core.Browser
{
    /// <summary>
    /// Class to display the related Case grid on in the Browser Contact Header
    /// </summary>
    public abstract class ContactCaseAppletBase : ContactCdrGridAppletBase
    {
        protected Result LoadApplications(object key, string primaryKeyColumn, out DataTable table)
        {
            Result result = Result.Success;
            IDictionary<int, Core.Business.IComponent> primary = new Dictionary<int, Core.Business.IComponent>();
            IDictionary<int, Core.Business.IComponent> associated = new Dictionary<int, Core.Business.IComponent>();
            // Both dictionaries are keyed by application key; the table builder removes from
            // associated any case also found in primary.
            result = this.LoadData(key, @"CodeEnforcement", @"Case", @"CaseContacts", primaryKeyColumn, @"IsPrimaryContact", primary, associated);

            if (result.IsSuccess)
            {
                result = this.CreateTableFromComponents(out table, primary, associated);
            }
            else
            {
                // Assigning an empty table on failure keeps the out parameter usable, so callers
                // can read Rows.Count without a null check.
                table = new DataTable();
            }

            return result;
        }

        protected override object[] GetTableRowData(bool isPrimary, Welririx.Core.Business.IComponent component)
        {
            CDR.CodeEnforcement.ICase caseRecord = (CDR.CodeEnforcement.ICase)component;

            // Value order must match the column order in AddColumns, twelve entries each:
            // ProcessState.Code fills _gcMilestone and CaseDateTime fills _gcProcessed.
            return new object[] { 
                caseRecord.CaseKey,
                caseRecord.CaseNumber,
                caseRecord.CaseName,
                caseRecord.CaseType,
                caseRecord.CaseInfoStatus,
                caseRecord.ResolutionCode,                                
                caseRecord.CaseGroup ,
                caseRecord.ProcessState.Code,
                BrowserAppletUtils.GetYesOrNoText(isPrimary),
                caseRecord.CaseDateTime,
                caseRecord.ResolvedDateTime,
                caseRecord.ExpireDateTime
            };
        }

        protected override void AddColumns(DataTable table)
        {
            table.Columns.Add(@"_gcKey");
            table.Columns.Add(@"_gcNumber");
            table.Columns.Add(@"_gcName");
            table.Columns.Add(@"_gcType");
            table.Columns.Add(@"_gcStatus");
            table.Columns.Add(@"_gcResolution");
            table.Columns.Add(@"_gcGroup");
            table.Columns.Add(@"_gcMilestone");
            table.Columns.Add(@"_gcIsPrimary");
            table.Columns.Add(@"_gcProcessed");
            table.Columns.Add(@"_gcResolved");
            table.Columns.Add(@"_gcExpired");
        }

        public Result OnGridZoom(int key)
        {
            Result result = Result.Success;

            result = this.OpenApplet(@"Welririx.CDR.CodeEnforcement.CaseViewerApplet", key);

            return result;
        }

    }
}
