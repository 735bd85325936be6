/*
 * Holds parameter pages as a dictionary from page name to CyPropBag. It sets and reads individual
 * parameters by page and name, and checks change state and validity across all pages. Clone uses
 * reflection to find a public constructor on the runtime type that takes an instance of that same
 * type, then replaces every page with a fresh clone. A subclass therefore needs such a copy
 * constructor to be cloned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public abstract class BelmeRixParamProvider : CyDictionary<string, CyPropBag>, ICyCloneable<BelmeRixParamProvider>, ICloneable
    {
        protected string m_name;

        public CyPropBag CurPage
        {
            set;
            get;
        }

        public abstract string InsensitiveName
        {
            get;
        }

        public abstract string LocalizedName
        {
            get;
        }


        /// <summary>
        /// Deep copy of the pages: each page is cloned, so editing the copy leaves the original's
        /// pages unchanged.
        /// </summary>
        protected BelmeRixParamProvider(BelmeRixParamProvider orig)
        {
            foreach (var kvp in orig)
            {
                this[kvp.Key] = kvp.Value.Clone();
            }
        }

        protected BelmeRixParamProvider()
        {
        }

        /// <summary>
        /// Fails with a page-not-found error naming pageName when the page is missing. Otherwise it
        /// returns the page's own result and error. deserializedData is passed through unchanged,
        /// and SetParameter always passes false.
        /// </summary>
        internal bool pvt_SetParameter(string pageName, string parameterName, string value, bool deserializedData, out CyErr errors)
        {
            errors = CyErr.Ok;
            CyPropBag page;
            this.TryGetValue(pageName, out page);
            // Also catches a page that is stored under this name but is null.
            if (page == null)
            {
                errors = new CyErr(CyneRenResource.PageNotFoundErrorFormat, pageName);
                return false;
            }
            errors = page.SetPropertyValueFromString(parameterName, value, deserializedData);
            if (errors.IsNotOK)
            {
                return false;
            }
            return true;
        }

        // sets the parameter
        public bool SetParameter(string pageName, string parameterName, string value, out CyErr errors)
        {
            return pvt_SetParameter(pageName, parameterName, value, false, out errors);
        }
        // gets the parameter
        public bool GetParameterAsString(string pageName, string parameter, out string value)
        {
            CyPropBag page;
            // A missing page gives false and an empty string; a present page returns the page's
            // own lookup result.
            if (this.TryGetValue(pageName, out page))
            {
                return page.GetPropertyAsString(parameter, out value);
            }
            value = string.Empty;
            return false;
        }
        public bool GetParameterObject(string pageName, string parameter, out object value)
        {
            CyPropBag page;
            if (this.TryGetValue(pageName, out page))
            {
                return page.GetPropertyObject(parameter, out value);
            }
            value = null;
            return false;
        }

        // Has any parameter changed for any page
        public bool ParameterChanged()
        {
            // Stops at the first page that reports a change.
            foreach (KeyValuePair<string, CyPropBag> kvp in this)
            {
                if (kvp.Value.HaveAnyValuesChanged())
                    return true;
            }
            return false;
        }
        internal bool ParametersValid()
        {
            // The error message from each page is discarded; callers learn only whether all pages
            // are valid.
            string errMsg;
            foreach (KeyValuePair<string, CyPropBag> kvp in this)
            {
                if (!kvp.Value.PropertiesValid(out errMsg))
                    return false;
            }
            return true;
        }

        public BelmeRixParamProvider Clone()
        {
            Type t = this.GetType();

            BelmeRixParamProvider cloneObj = null;

            try
            {
                // The constructor is looked up by the exact runtime type, so a subclass copy
                // constructor taking only the base type does not match.
                System.Reflection.ConstructorInfo constructorInfoObj = t.GetConstructor(
                    System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
                    null, new Type[] { t }, null);

                cloneObj = (BelmeRixParamProvider)constructorInfoObj.Invoke(new object[] { this });
            }
            catch (Exception)
            {
            }

            // Each page is cloned again here, replacing whatever the copy constructor stored, so
            // every page in the result is a clone made by this method.
            foreach (KeyValuePair<string, CyPropBag> kvp in this)
            {
                cloneObj[kvp.Key] = kvp.Value.Clone();
            }

            return cloneObj;
        }

        #region ICloneable Members

        /// <summary>
        /// The untyped ICloneable path returns the same object as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
