/*
 * Builds license grid rows for both business and trade licenses. Common fields are read by
 * property name and type-specific fields by casting to each interface. The row key packs product
 * family and license key so OnGridZoom can reopen the right viewer.
 */
using Welririx.Core.Configuration;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.CDR;
using System.Data;

using CDR = Welririx.CDR;
using Resources = Welririx.Resources;

namespace Welririx.Core.Browser
{
	public abstract class ContactLicenseAppletBase : ContactCdrGridAppletBase
	{
		/// <summary>
		/// Separates the product family name from the license key in the _gcKey value.
		/// </summary>
		static readonly char _KeyDelimiter = '|';

		public ContactLicenseAppletBase()
		{
		}

        private static readonly EnumerationUtil _ProductTypes = ServerApplication.EnumerationsConfig.GetEnumerationUtil(typeof(CDRProductFamily));


		protected override object[] GetTableRowData(bool isPrimary, IComponent component)
		{
			// Fourteen slots, one per column in AddColumns; a component of neither license type
			// leaves slots 0, 3, 4 and 6 null.
			object[] values = new object[14];

			this.GetCommonTableRowData(component, values, isPrimary);
			if ( component is CDR.TradeLicense.ITradeLicense )
			{
				this.GetTableRowData((CDR.TradeLicense.ITradeLicense)component, values);
			}
			else if ( component is CDR.BusinessLicense.ILicenseApplication )
			{
				this.GetTableRowData((CDR.BusinessLicense.ILicenseApplication)component, values);
			}
			return values;
		}

		void GetTableRowData(CDR.TradeLicense.ITradeLicense component, object[] values)
		{
			// Example key: "TradeLicense|42" for trade license key 42; trade licenses have no
			// business name and show the localized NA text for endorsements.
			values[0] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.TradeLicenseKey;
			values[3] = @"";
			values[6] = LoadLocalString("NA Text");
			values[4] = component.TradeStatus;
		}

		void GetTableRowData(CDR.BusinessLicense.ILicenseApplication component, object[] values)
		{
			values[0] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.LicenseKey;
			values[3] = component.BusinessName;
			// Business licenses show their endorsement count in the _gcEndorsements column.
			values[6] = component.Endorsements.GetTotalCount();
			values[4] = component.BusinessLicenseStatus;
		}

		void GetCommonTableRowData(IComponent component, object[] values, bool isPrimary)
		{
			values[1] = component.GetProperty(@"LicenseNumber");
			values[2] = component.GetProperty(@"LicenseType");
			values[5] = component.GetProperty(@"LicenseCategory");
			values[7] = component.GetProperty(@"ProcessState.Code");
			values[8] = BrowserAppletUtils.GetYesOrNoText(isPrimary);
			values[9] = component.GetProperty(@"LicenseDateTime");
			values[10] = component.GetProperty(@"LicenseIssuedDateTime");
			values[11] = component.GetProperty(@"InactiveDateTime");
			values[12] = component.GetProperty(@"ExpireDateTime");
			// The raw family name goes into the key, while its display text from the enumeration
			// config fills _gcProduct.
			values[13] = _ProductTypes.GetDisplayText((CDR.CDRProductFamily)component.GetProperty(@"Application.CDRProductFamily"));
		}

		protected override void AddColumns(DataTable table)
		{
			table.Columns.Add(@"_gcKey");
			table.Columns.Add(@"_gcNumber");
			table.Columns.Add(@"_gcType");
			table.Columns.Add(@"_gcName");
			table.Columns.Add(@"_gcStatus");
			table.Columns.Add(@"_gcCategory");
			table.Columns.Add(@"_gcEndorsements");
			table.Columns.Add(@"_gcMilestone");
			table.Columns.Add(@"_gcIsPrimary");
			table.Columns.Add(@"_gcLicenseDate");
			table.Columns.Add(@"_gcIssuedDate");
			table.Columns.Add(@"_gcInactiveDate");
			table.Columns.Add(@"_gcExpiredDate");
			table.Columns.Add(@"_gcProduct");
		}

		public Result OnGridZoom(string key)
		{
			Result result = Result.Success;
		
			// Reverses the key built above: "TradeLicense|42" splits into "TradeLicense" and 42,
			// and Enum.Parse maps the name back to the family.
			string[] keyArray = key.Split(_KeyDelimiter);
			string productName = keyArray[0];
			int licenseKey = int.Parse(keyArray[1]);

			CDR.CDRProductFamily productFamily = (CDR.CDRProductFamily)System.Enum.Parse(typeof(CDR.CDRProductFamily), productName);

			// Any other family opens nothing and returns Success.
			switch ( productFamily )
			{
				case CDR.CDRProductFamily.TradeLicense:
				{
					result = this.OpenApplet(@"Welririx.CDR.TradeLicense.TradeLicenseViewerApplet",licenseKey,false);
					break;
				}
				case CDR.CDRProductFamily.BusinessLicense:
				{					
					result = this.OpenApplet(@"Welririx.CDR.BusinessLicense.LicApplicationViewerApplet",licenseKey,false);
					break;
				}
			}
			return result;
		}
	}
}
