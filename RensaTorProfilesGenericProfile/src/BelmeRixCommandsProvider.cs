using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.Common.Base;

/// <summary>
/// A commands provider is a group of pages (each of which is a group of parameters) that all must be valid in order
/// for the command to be generated.  It supplies every command with the correct page so that command can be executed.
///
/// Although in some circumstances it is useful, commands provider's do not have an accurate name to supply for ToString
/// as the profile will generally dispatch a batch of commands, not just the one it received.
/// </summary>
namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Each key is a page name and each value is that page's parameter bag. Cloning gives every
    /// copy its own bags, so editing a clone never changes the pages of the original.
    /// </summary>
    public abstract class BelmeRixCommandsProvider : CyDictionary<string, CyPropBag>, ICyCloneable<BelmeRixCommandsProvider>
    {

        protected string m_name;

        /// <summary>
        /// The internal name of the command.
        /// </summary>
        public abstract string InsensitiveName { get; }

        /// <summary>
        /// The externalized name of the command.
        /// </summary>
        public abstract string LocalizedName { get; }

        /// <summary>
        /// The current page that this command is dealing with.  This is used by AddPage to ensure the newly created 
        /// page is set to the correct current page outside the scope of the method call.
        /// </summary>
        public CyPropBag CurPage { get; set; }

        /// <summary>
        /// Copy constructor, enough said.
        /// </summary>
        /// <param name="orig"></param>
        protected BelmeRixCommandsProvider(BelmeRixCommandsProvider orig)
        {
            foreach ( var kvp in orig )
            {
                // Each bag is cloned, so a copied provider shares no page objects with its source.
                this[kvp.Key] = (CyPropBag) kvp.Value.Clone();
            }
        }

        /// <summary>
        /// Stock constructor.
        /// </summary>
        protected BelmeRixCommandsProvider()
        {
        }

        /// <summary>
        /// The internal parameter setter.  Once sets deserializedData to true and once sets it to false.
        /// </summary>
        internal bool pvt_SetParameter(string pageName, string parameterName, string value, bool deserializedData, 
                                       out CyErr errors)
        {
            errors = CyErr.Ok;
            CyPropBag page;
            // The result of TryGetValue is ignored here because a missing key leaves page null,
            // and the null check below handles that case.
            TryGetValue(pageName, out page);

            if ( null == page )
            {
                // A page that cannot be found is reported as an error and not thrown, so callers
                // that set parameters from text see the same failure path as a bad value.
                errors = new CyErr(Resource1.PageNotFoundErrorFormat, pageName);
                return false;
            }

            // The bag parses the string itself. The flag is passed through so the bag can treat
            // values loaded from stored data differently from values the user sets.
            errors = page.SetPropertyValueFromString(parameterName, value, deserializedData);
            if ( errors.IsNotOK )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This sets a parameter according to the passed in page.
        /// </summary>
        public bool SetParameter(string pageName, string parameterName, string value, out CyErr errors)
        {
            // Public callers always set values as user input. Only internal callers may mark the
            // data as deserialized.
            return pvt_SetParameter(pageName, parameterName, value, false, out errors);
        }

        /// <summary>
        /// This gets a parameter according to the passed in page.
        /// </summary>
        public bool GetParameterAsString(string pageName, string parameter, out string value)
        {
            CyPropBag bag;
            if ( !TryGetValue(pageName, out bag) )
            {
                // An empty string, not null, is returned for an unknown page, so callers can use
                // the value without a null check even when the call fails.
                value = string.Empty;
                return false;
            }

            return bag.GetPropertyAsString(parameter, out value);
        }


        /// <summary>
        /// This gets a parameter according to the passed in page.
        /// </summary>
        public bool GetParameterObject(string pageName, string parameter, out object value)
        {
            CyPropBag bag;
            if (!TryGetValue(pageName, out bag))
            {
                value = null;
                return false;
            }

            return bag.GetPropertyObject(parameter, out value);
        }

        /// <summary>
        /// Returns true if any of the pages in the provider had a change.
        /// </summary>
        public bool ParameterChanged()
        {
            foreach ( var kvp in this )
            {
                // This stops at the first changed page. A provider with no pages reports no
                // change.
                if ( kvp.Value.HaveAnyValuesChanged() )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false if any of the pages in the provider are not valid.
        /// </summary>
        internal bool ParametersValid()
        {
            foreach (var kvp in this)
            {
                string ignored;
                // The validation message is thrown away. The caller only learns that some page is
                // invalid, and a provider with no pages counts as valid.
                if ( !kvp.Value.PropertiesValid(out ignored) )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public BelmeRixCommandsProvider Clone()
        {
            Type type = this.GetType();
            BelmeRixCommandsProvider other = null;
            try
            {
                // Clone
                ConstructorInfo ctor = type.GetConstructor(new Type[] { type });
                // This needs a public constructor on the runtime type that takes that same type. A
                // protected copy constructor is not found by this lookup, so ctor would be null
                // and the resulting exception is swallowed.
                other = (BelmeRixCommandsProvider)ctor.Invoke(new object[] { this });
            }
            catch (Exception)
            {
                // We don't expect this to ever happen...
            }
           
            // The pages are cloned a second time here, so the bags from the copy constructor are
            // replaced by fresh clones under the same keys.
            foreach (KeyValuePair<string, CyPropBag> kvp in this)
            {
                other[kvp.Key] = kvp.Value.Clone();
            }

          
            return other;
        }

        /// <summary>
        /// Routes to the BelmeRixCommandsProvider.Clone() which deal with the bags.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
