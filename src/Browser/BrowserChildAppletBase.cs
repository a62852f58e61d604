/*
 * Base for child applets that show a contact's related records. It keeps the record key passed to
 * InitViewEx in Key and carries it across requests through the applet's saved state. It also
 * declares GetDataCount so each subclass can report how many records its grid would show.
 */
using Welririx.Core.Browser;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web.UI;

namespace Welririx.Core.Browser
{
    /// <summary>
    /// Contact Child Applet Base to display the related grid in the Contact Header
    /// </summary>
    public abstract class BrowserChildAppletBase : ContainedVisualApplet
    {
        #region Private Data

        /// <summary>
        /// State slot name under which Key is saved, read back and cleared; the three state
        /// overrides must all use this same name.
        /// </summary>
        private static readonly string _KeyStateId = @"key";
        private object _Key;

        #endregion

        #region Public Methods

        /// <summary>
        /// Subclasses parse key, load the same data as their grid and write the count into
        /// result[0], so result needs at least one element.
        /// </summary>
        public abstract Result GetDataCount(string key, int[] result);

        #endregion

        #region Private Properties

        protected object Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        #endregion

        #region Base Class Overrides

        protected override void SaveStateSettings()
        {
            SaveStateValue(_KeyStateId, _Key);
            base.SaveStateSettings();
        }

        protected override Result RetrieveStateSettings()
        {
            _Key = GetStateValue(_KeyStateId);
            return base.RetrieveStateSettings();
        }

        protected override void CleanUpStateSettings()
        {
            ClearStateValue(_KeyStateId);
            base.CleanUpStateSettings();
        }


        protected override Result SetDefaultValues()
        {
            return base.SetDefaultValues();
        }

        public override Result InitViewEx(object key, string uccid)
        {
           _Key =key;
            return base.InitViewEx(key,uccid);
        }

        #endregion

       
        #region Utility Methods
        protected bool HasAccess(int accessId, string license)
        {
            // A zero accessId skips the permission check and a null or empty license skips the
            // license check; e.g. HasAccess(0, null) is true for any user.
            return (accessId == 0 || CurrentUser.HasAccess(accessId)) && (license == null || license == string.Empty || CurrentUser.HasPurchasedServerLicense(license));
        }
        #endregion

    }
}
