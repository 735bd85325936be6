/*
 * Holds configuration parameters in two places: pages kept directly in the group and named
 * parameter providers that hold their own pages. Each get, set or change query takes a provider
 * name; a null or empty name routes to the group's own pages and any other name to the matching
 * provider. The constructor fills the provider table through the abstract
 * GetNewParameterProviders. Clone gets a copy from a parameterless constructor found by
 * reflection, then copies pages and providers into it with CopyFrom. Enumeration walks only the
 * providers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public abstract class BelmeRixParamProviderGroup: IEnumerable<KeyValuePair<string, BelmeRixParamProvider>>, ICyCloneable<BelmeRixParamProviderGroup>, ICloneable
    {
        #region data members

        /// <summary>
        /// Pages addressed when no provider name is given, keyed by page name.
        /// </summary>
        protected CyDictionary<string, CyPropBag> m_pages;
        /// <summary>
        /// Providers keyed by name; InitParameterProviderGroup registers them under their
        /// InsensitiveName, so providerName arguments must match that name.
        /// </summary>
        protected CyDictionary<string, BelmeRixParamProvider> m_paramProviders;

        /// <summary>
        /// Read only once, when construction hands it to GetNewParameterProviders.
        /// </summary>
        private object m_tagData;

        #endregion

        #region properties

        public IEnumerable<CyPropBag> Pages { get { return m_pages.Values; } }
        public string DisplayName { get; private set; }

        #endregion

        #region constructor / destructor

        protected BelmeRixParamProviderGroup(string displayName)
            : this(displayName, null) { }

        protected BelmeRixParamProviderGroup(string displayName, object tagData)
        {
            DisplayName = displayName;
            m_paramProviders = new CyDictionary<string, BelmeRixParamProvider>();
            m_pages = new CyDictionary<string, CyPropBag>();
            m_tagData = tagData;

            // A virtual call from the base constructor, so overrides and GetNewParameterProviders
            // run before any subclass constructor body and can rely only on tagData and field
            // initializers.
            InitParameterProviderGroup();
        }

        #endregion

        #region methods

        protected void AddParamProvider(string providerName, BelmeRixParamProvider provider)
        {
            m_paramProviders.Add(providerName, provider);
        }

        protected abstract IEnumerable<BelmeRixParamProvider> GetNewParameterProviders(object tagData);

        public BelmeRixParamProvider GetParamProvider(string providerName)
        {
            BelmeRixParamProvider bleParamProvider;
            m_paramProviders.TryGetValue(providerName, out bleParamProvider);

            return bleParamProvider;
        }

        /// <summary>
        /// Routes a string value to its target: with no provider name the page comes from m_pages
        /// and the bag parses the value; otherwise the provider does the page lookup and parsing.
        /// Returns false with errors set at the first failure, and passes deserializedData through
        /// unchanged.
        /// </summary>
        internal bool pvt_SetParameter(string providerName, string pageName, string parameterName,
            string value, bool deserializedData, out CyErr errors)
        {
            errors = CyErr.Ok;

            if (String.IsNullOrEmpty(providerName))
            {
                CyPropBag bag;

                if (!m_pages.TryGetValue(pageName, out bag))
                {
                    errors = new CyErr(
                        CyneRenResource.PageNotFoundErrorFormat, pageName);
                    return false;
                }

                // The assignment inside the condition keeps the bag's error in errors when it
                // reports failure.
                if ((errors = bag.SetPropertyValueFromString(parameterName, value,
                    deserializedData)).IsNotOK) return false;
            }
            else
            {
                BelmeRixParamProvider paramProvider;

                if (!m_paramProviders.TryGetValue(providerName, out paramProvider))
                {
                    errors = new CyErr(
                        CyneRenResource.PageNotFoundErrorFormat, 
                        pageName);
                    return false;
                }

                if (!paramProvider.pvt_SetParameter(
                    pageName, parameterName, value, deserializedData, out errors)) return false;
            }

            return true;
        }

        public bool SetParameter(string providerName, string pageName, string parameterName, string value,
            out CyErr errors)
        {
            errors = CyErr.Ok;

            // Public callers always set values as non-deserialized.
            return pvt_SetParameter(providerName, pageName, parameterName, value, false, out errors);
        }

        public bool GetPropertyAsString(string providerName, string page, string parameter, out string value)
        {
            // Uses the same routing as pvt_SetParameter. A missing page or provider gives false
            // with an empty string; a found one decides both the result and the value.
            if (String.IsNullOrEmpty(providerName))
            {
                CyPropBag bag;

                if (!m_pages.TryGetValue(page, out bag))
                {
                    value = string.Empty;
                    return false;
                }

                return bag.GetPropertyAsString(parameter, out value);
            }

            BelmeRixParamProvider paramProvider;
            if (!m_paramProviders.TryGetValue(providerName, out paramProvider))
            {
                value = string.Empty;
                return false;
            }

            return paramProvider.GetParameterAsString(page, parameter, out value);
        }

        public bool GetPropertyObject(string providerName, string pageName, string parameter, out object value)
        {
            // A missing page or provider gives false with a null value.
            if (String.IsNullOrEmpty(providerName))
            {
                CyPropBag bag;

                if (!m_pages.TryGetValue(pageName, out bag))
                {
                    value = null;
                    return false;
                }

                return bag.GetPropertyObject(parameter, out value);
            }

            BelmeRixParamProvider paramProvider;
            if (!m_paramProviders.TryGetValue(providerName, out paramProvider))
            {
                value = null;
                return false;
            }

            return paramProvider.GetParameterObject(pageName, parameter, out value);
        }

        public bool PropertyChanged(string providerName, string pageName)
        {
            BelmeRixParamProvider paramProvider;
            CyPropBag bag;

            // Checks only the named provider's page; pages held directly in m_pages are never
            // consulted here, unlike ParameterChanged. Returns false if the provider or its page
            // is missing.
            return (m_paramProviders.TryGetValue(providerName, out paramProvider)) &&
                   ((paramProvider.TryGetValue(pageName, out bag)) &&
                   (bag.HaveAnyValuesChanged()));
        }

        public bool ParameterChanged()
        {
            // Stops at the first changed page or provider; a group with no pages and no providers
            // returns false.
            foreach (KeyValuePair<string, CyPropBag> pageKVP in m_pages)
            {
                if (pageKVP.Value.HaveAnyValuesChanged()) return true;
            }

            foreach (KeyValuePair<string, BelmeRixParamProvider> group in m_paramProviders)
            {
                if (group.Value.ParameterChanged()) return true;
            }

            return false;
        }

        internal bool ParametersValid()
        {
            // The invalid property's name is discarded; only pass or fail is reported, and the
            // scan stops at the first failure.
            string invalidParam;

            foreach (KeyValuePair<string, CyPropBag> pageKVP in m_pages)
            {
                if (!pageKVP.Value.PropertiesValid(out invalidParam)) return false;
            }

            foreach (var group in m_paramProviders)
            {
                if (!group.Value.ParametersValid()) return false;
            }

            return true;
        }

        /// <summary>
        /// Pages are replaced by clones under the same key. Providers are stored under their
        /// InsensitiveName, replacing any provider already present under that name,
        /// including those created by the constructor or by GetEmptyClone.
        /// </summary>
        protected void CopyFrom(BelmeRixParamProviderGroup other)
        {
            foreach (KeyValuePair<string, CyPropBag> bagKVP in other.m_pages)
            {
                m_pages[bagKVP.Key] = bagKVP.Value.Clone();
            }
            
            foreach (KeyValuePair<string, BelmeRixParamProvider> provKVP in other.m_paramProviders)
            {
                BelmeRixParamProvider provCpy = provKVP.Value.Clone();
                m_paramProviders[provCpy.InsensitiveName] = provCpy;
            }
        }

        #endregion

        #region virtual methods

        protected virtual void InitParameterProviderGroup()
        {
            var bleParamProviders = GetNewParameterProviders(m_tagData);
            // Each provider is keyed by its InsensitiveName rather than a caller-chosen name.
            foreach (var param in bleParamProviders)
                AddParamProvider(param.InsensitiveName, param);
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<KeyValuePair<string, BelmeRixParamProvider>> GetEnumerator()
        {
            // Yields only provider entries; pages in m_pages are not part of the enumeration.
            return m_paramProviders.InnerDictionary.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return m_paramProviders.InnerDictionary.GetEnumerator();
        }

        #endregion

        public BelmeRixParamProviderGroup Clone()
        {
            // The empty clone already holds provider clones from GetEmptyClone. CopyFrom then
            // clones each provider again, replaces them by InsensitiveName and adds cloned pages.
            BelmeRixParamProviderGroup provider = GetEmptyClone();
            provider.CopyFrom(this);

            return provider;
        }

        protected virtual BelmeRixParamProviderGroup GetEmptyClone()
        {
            BelmeRixParamProviderGroup cpy = null;
            Type t = GetType();

            try
            {
                // An empty type array matches only a public parameterless constructor. That
                // constructor runs InitParameterProviderGroup, so the copy starts with freshly
                // created providers before the loop below overwrites matching keys.
                var constrInfo = t.GetConstructor(new Type[0]);
                cpy = (BelmeRixParamProviderGroup)constrInfo.Invoke(new object[0]);

                foreach (var cKvp in m_paramProviders)
                {
                    // Keys are taken unchanged from this group, whereas CopyFrom re-keys by
                    // InsensitiveName.
                    cpy.m_paramProviders[cKvp.Key] = cKvp.Value.Clone();
                }
            }
            catch (Exception) { }

            // Any exception above is swallowed, including a missing constructor, so cpy is null
            // or, if a provider clone failed, only partly filled.
            return cpy;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // Forwards to the typed Clone so both interfaces produce the same copy.
            return Clone();
        }

        #endregion
    }
}
