using System;
using System.Collections.Generic;
using System.Reflection;
using RensaTor.Common.Base;

/// <summary>
/// A command provider group is a group of commands providers that are related (i.e. Service), where a command provider is
/// a list of pages (i.e. Characteristic), and a page is a list of parameters (i.e. Format), all of which must validate in
/// order for the command to be dispatched.  The command provider object supplied the appropriate pages augmentation to the
/// command being dispatched in order that it be filled in correctly.
/// </summary>
namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Unlike commands providers, this class can return a name for updating nodes in the tree.
    /// </summary>
    public abstract class BelmeRixCommandsProviderGroup :  IEnumerable<KeyValuePair<string, BelmeRixCommandsProvider>>,
                                                        ICyCloneable<BelmeRixCommandsProviderGroup>
    {
        /// <summary>
        /// Protected so derived classes can modify it.
        /// </summary>
        protected CyDictionary<string, CyPropBag> m_pages;

        /// <summary>
        /// Full of commands!
        /// </summary>
        protected CyDictionary<string, BelmeRixCommandsProvider> m_commandProviders;

        /// <summary>
        /// This is the tagobject passed in on a clone.
        /// </summary>
        private object m_tagData;

        /// <summary>
        /// A derived class implements this to tell our base which command providers to create when being cloned.
        /// The base takes ownership of anything the derived yield returns.
        /// </summary>
        protected abstract IEnumerable<BelmeRixCommandsProvider> GetNewCommandProviders(object tagData);

        /// <summary>
        /// This is used to get the names, but also to get at items to validate.  Derived or external classes can't change this list,
        /// but can change items in it.
        /// </summary>
        public IEnumerable<CyPropBag> Pages { get { return m_pages.Values; } }

        /// <summary>
        /// Returns our displayname.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Internal constructor for putting a group together with a displayname.
        /// </summary>
        /// <param name="displayName"></param>
        protected BelmeRixCommandsProviderGroup(string displayName) : this(displayName, null) { }

        /// <summary>
        /// Internal constructory for putting a group together with a displayname and tagdata.
        /// </summary>
        protected BelmeRixCommandsProviderGroup(string displayName, object tagData)
        {
            // The dictionaries and the tag must be assigned before InitCommandsProviderGroup runs.
            // That virtual call and GetNewCommandProviders run before any derived constructor
            // body, and they read m_tagData.
            DisplayName = displayName;
            m_commandProviders = new CyDictionary<string, BelmeRixCommandsProvider>();
            m_pages = new CyDictionary<string, CyPropBag>();
            m_tagData = tagData;

            InitCommandsProviderGroup();
        }


        /// <summary>
        /// Adds a command provider.
        /// </summary>
        protected void AddCommandProvider(string providerName, BelmeRixCommandsProvider provider)
        {
            // Add throws on a duplicate name, so two providers whose names collide cannot both be
            // registered.
            m_commandProviders.Add(providerName, provider);
        }

        /// <summary>
        /// Gets a command provider of the specified name.
        /// </summary>
        public BelmeRixCommandsProvider GetCommandProvider(string providerName)
        {
            BelmeRixCommandsProvider retVal;
            // An unknown name returns null and does not throw.
            m_commandProviders.TryGetValue(providerName, out retVal);
            return retVal;
        }



        /// <summary>
        /// The internal parameter setter.  Once sets deserializedData to true and once sets it to false.
        /// </summary>
        internal bool pvt_SetParameter(string providerName, string pageName, string parameterName, string value, bool deserializedData, out CyErr errors)
        {
            errors = CyErr.Ok;
            // A null or empty provider name selects the group-level pages. Any other name routes
            // the call to that provider's own pages.
            if ( string.IsNullOrEmpty(providerName) )			// Not provider specific page
            {
                CyPropBag page;
                if (!m_pages.TryGetValue(pageName, out page))
                {
                    errors = new CyErr(Resource1.PageNotFoundErrorFormat, pageName);
                    return false;
                }

                errors = page.SetPropertyValueFromString(parameterName, value, deserializedData);
                if (errors.IsNotOK)
                {
                    return false;
                }
            }
            else												// Provider specific page
            {
                BelmeRixCommandsProvider provider;
                if (!m_commandProviders.TryGetValue(providerName, out provider))
                {
                    // An unknown provider is reported with the page-not-found message, and the
                    // message is formatted with the page name, not the provider name.
                    errors = new CyErr(Resource1.PageNotFoundErrorFormat, pageName);
                    return false;
                }

                // The provider fills in errors itself, so its message is passed up unchanged.
                if (!provider.pvt_SetParameter(pageName, parameterName, value, deserializedData, out errors))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This sets a parameter according to the passed in page and subpage.
        /// </summary>
        public bool SetParameter(string providerName, string pageName, string parameterName, string value, out CyErr errors)
        {
            return pvt_SetParameter(providerName, pageName, parameterName, value, false, out errors);
        }

        /// <summary>
        /// This gets a parameter according to the passed in page.
        /// </summary>
        public bool GetPropertyAsString(string providerName, string page, string parameter, out string value)
        {
            // Not provider specific
            if (string.IsNullOrEmpty(providerName))
            {
                CyPropBag bag;
                // A null or empty provider name reads from the group-level pages, the same way the
                // setter does.
                if (!m_pages.TryGetValue(page, out bag))
                {
                    value = string.Empty;
                    return false;
                }

                return bag.GetPropertyAsString(parameter, out value);
            }

            // Provider specific
            BelmeRixCommandsProvider prov;
            // Both miss cases give an empty string, so callers cannot tell a missing provider from
            // a missing page by the value alone.
            if ( !m_commandProviders.TryGetValue(providerName, out prov) )
            {
                value = string.Empty;
                return false;
            }

            return prov.GetParameterAsString(page, parameter, out value);
        }

        /// <summary>
        /// This gets a parameter according to the passed in page.
        /// </summary>
        public bool GetPropertyObject(string providerName, string pageName, string parameter, out object value)
        {
            // Not provider specific
            if (string.IsNullOrEmpty(providerName))
            {
                CyPropBag bag;
                if (!m_pages.TryGetValue(pageName, out bag))
                {
                    value = null;
                    return false;
                }

                return bag.GetPropertyObject(parameter, out value);
            }

            // Provider specific
            BelmeRixCommandsProvider prov;
            if (!m_commandProviders.TryGetValue(providerName, out prov))
            {
                value = null;
                return false;
            }

            return prov.GetParameterObject(pageName, parameter, out value);
        }

        /// <summary>
        /// Returns true if a property was changed.
        /// </summary>
        public bool PropertyChanged(string providerName, string pageName)
        {
            BelmeRixCommandsProvider prov;
            CyPropBag bag;
            // This checks only provider pages, never group-level pages. A missing provider or page
            // yields false, not an error. A null providerName would reach TryGetValue.
            return (m_commandProviders.TryGetValue(providerName, out prov) && prov.TryGetValue(pageName, out bag) && bag.HaveAnyValuesChanged());
        }

        /// <summary>
        /// Returns true if any property was changed.
        /// </summary>
        public bool ParameterChanged()
        {
            // Group-level pages are checked before the providers. Both loops stop at the first
            // change they find.
            foreach (KeyValuePair<string, CyPropBag> kvp in m_pages)
            {
                if (kvp.Value.HaveAnyValuesChanged())
                {
                    return true;
                }
            }

            foreach (KeyValuePair<string, BelmeRixCommandsProvider> kvp in m_commandProviders)
            {
                if (kvp.Value.ParameterChanged())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false if any parameters in this group were not valid.
        /// </summary>
        internal bool ParametersValid()
        {
            // Every group-level page and every page of every provider must validate. An empty
            // group is valid.
            foreach (KeyValuePair<string, CyPropBag> kvp in m_pages)
            {
                string ignored;
                if ( !kvp.Value.PropertiesValid(out ignored) )
                {
                    return false;
                }
            }
            foreach (KeyValuePair<string, BelmeRixCommandsProvider> kvp in m_commandProviders)
            {
                if (!kvp.Value.ParametersValid())
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Copies one group into another.  Copies the pages and the commands providers.  This is called by Clone
        /// on the result of GetEmptyClone.
        /// </summary>
        protected void CopyFrom(BelmeRixCommandsProviderGroup other)
        {
            // Copy the pages
            foreach (KeyValuePair<string, CyPropBag> kvp in other.m_pages)
            {
                // Each page is cloned so the two groups share no bags. Indexer assignment
                // overwrites any page the empty clone already holds under the same key.
                m_pages[kvp.Key] = (CyPropBag)kvp.Value.Clone();
            }

            // Copy the providers
            foreach ( KeyValuePair<string, BelmeRixCommandsProvider> kvp in other.m_commandProviders )
            {
                // The clone is registered under its own InsensitiveName and not the source key.
                // Indexer assignment replaces any provider that GetEmptyClone or the constructor
                // already added with that name.
                BelmeRixCommandsProvider clone = kvp.Value.Clone();
                m_commandProviders[clone.InsensitiveName] = clone;
            }
        }


        /// <summary>
        /// This base function initializes the group.  Calls GetNewCommandProviders to fill itself.
        /// </summary>
        protected virtual void InitCommandsProviderGroup()
        {
            // Add the command providers to ourself, process
            foreach (BelmeRixCommandsProvider commandsProvider in GetNewCommandProviders(m_tagData))
            {
                // Providers are keyed by InsensitiveName, so two providers that return the same
                // name make Add throw during construction.
                AddCommandProvider(commandsProvider.InsensitiveName, commandsProvider);
            }
        }

        /// <summary>
        /// Provides an enumerator for the dictionary, so we can enumerate the group.
        /// </summary>
        public IEnumerator<KeyValuePair<string, BelmeRixCommandsProvider>> GetEnumerator()
        {
            // This enumerates providers only. Group-level pages are reached through Pages.
            return m_commandProviders.InnerDictionary.GetEnumerator();
        }

        /// <summary>
        /// Standard iterator
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_commandProviders.InnerDictionary.GetEnumerator();
        }


        /// <summary>
        /// Clones the group.  Takes care of cloning pages and command providers.  Calls GetEmptyClone to 
        /// return something of the correct type.  Calls CopyFrom to copy base classes.
        /// </summary>
        /// <returns></returns>
        public BelmeRixCommandsProviderGroup Clone()
        {
            // The empty clone comes from a parameterless constructor, so the new group's tag data
            // is null and GetNewCommandProviders runs with a null tag.
            BelmeRixCommandsProviderGroup retVal = this.GetEmptyClone();
            // CopyFrom runs on top of whatever GetEmptyClone already added, so any provider name
            // that appears twice is replaced.
            retVal.CopyFrom(this);
            return retVal;
        }

        /// <summary>
        /// Gets the derived class out of this one.
        /// </summary>
        protected virtual BelmeRixCommandsProviderGroup GetEmptyClone()
        {
            BelmeRixCommandsProviderGroup emptyClone = null;
            Type type = this.GetType();
            try
            {
                // This requires a public parameterless constructor on the runtime type. If there
                // is none, ctor is null, the exception is swallowed, and null is returned, so
                // Clone then fails on CopyFrom.
                ConstructorInfo ctor = type.GetConstructor(new Type[0] { });
                emptyClone = (BelmeRixCommandsProviderGroup) ctor.Invoke(new object[0]);

                // Add the command providers to ourself, process
                foreach (KeyValuePair<string, BelmeRixCommandsProvider> commandsProvider in m_commandProviders)
                {
                    // The constructor has already run InitCommandsProviderGroup, so a provider
                    // with a key it already created is replaced.
                    emptyClone.m_commandProviders[commandsProvider.Key] = commandsProvider.Value.Clone();
                }
            }
            catch (Exception)
            {
                // This is a derived issue.  We don't expect this to throw anyway.
            }
            return emptyClone;
        }

        /// <summary>
        /// Routes to the BelmeRixCommandsProviderGroup.Clone() which deal with the bags.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }

}
