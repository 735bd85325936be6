using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// One page of the send-command tab: the parameters of one command, shown in a property grid.
    /// </summary>
    internal class BelmeRixCommandPage : BelmeRixParamBag
    {
        public BelmeRixCommandPage(string insensitiveName, string localizedName)
            : base(insensitiveName, localizedName)
        {
        }

        /// <summary>
        /// Whether a running command of this page can be stopped (GATT stop).
        /// </summary>
        public bool SupportsCancellation { get; protected set; }

        protected void AddCommandParameter(CyPropDescriptor parameter)
        {
            AddProp(parameter);
        }

        /// <summary>
        /// The value of the parameter of that insensitive name, or null.
        /// </summary>
        public object GetParameterValue(string insensitiveName)
        {
            object value;
            return GetPropertyObject(insensitiveName, out value) ? value : null;
        }
    }

    /// <summary>
    /// A named set of command pages within a provider group.
    /// </summary>
    internal abstract class BelmeRixCommandProvider
    {
        private readonly List<BelmeRixCommandPage> m_pages = new List<BelmeRixCommandPage>();

        public abstract string InsensitiveName { get; }

        public abstract string LocalizedName { get; }

        public IEnumerable<BelmeRixCommandPage> Pages
        {
            get { return m_pages; }
        }

        protected virtual void AddPages()
        {
        }

        protected void AddCommandPage(BelmeRixCommandPage page)
        {
            m_pages.Add(page);
        }

        public override string ToString()
        {
            return LocalizedName;
        }
    }

    /// <summary>
    /// Holds a fixed invariant name, used as a lookup key, together with a localized name for
    /// display.
    /// </summary>
    abstract class BelmeRixGattCommandsProvider : BelmeRixCommandProvider
    {
        readonly string m_insensitiveName;
        readonly string m_localizedName;

        /// <summary>
        /// insensitiveName is a literal that does not depend on culture, while name comes from the
        /// resources and changes with the UI language.
        /// </summary>
        protected BelmeRixGattCommandsProvider(string insensitiveName, string name)
        {
            m_insensitiveName = insensitiveName;
            m_localizedName = name;
            AddPages();
        }

        public override string InsensitiveName
        {
            get { return m_insensitiveName; }
        }

        public override string LocalizedName
        {
            get { return m_localizedName; }
        }
    }

    /// <summary>
    /// The pages of one command group (GATT, GAP): its own pages and those of its providers. A
    /// page runs through the group's executor provider.
    /// </summary>
    internal abstract class BelmeRixCommandProviderGroup
    {
        private readonly List<BelmeRixCommandPage> m_pages = new List<BelmeRixCommandPage>();
        private readonly List<BelmeRixCommandProvider> m_commandProviders = new List<BelmeRixCommandProvider>();

        protected BelmeRixCommandProviderGroup(string displayName, BelmeRixCommandExecutorProviderBase executorProvider)
        {
            DisplayName = displayName;
            ExecutorProvider = executorProvider;
            foreach (BelmeRixCommandProvider provider in GetNewCommandProviders(null))
            {
                m_commandProviders.Add(provider);
            }
        }

        public string DisplayName { get; private set; }

        public BelmeRixCommandExecutorProviderBase ExecutorProvider { get; private set; }

        public IEnumerable<BelmeRixCommandPage> Pages
        {
            get { return m_pages; }
        }

        public IEnumerable<BelmeRixCommandProvider> CommandProviders
        {
            get { return m_commandProviders; }
        }

        protected abstract IEnumerable<BelmeRixCommandProvider> GetNewCommandProviders(object tagData);

        protected void AddPageHelper(BelmeRixCommandPage page)
        {
            m_pages.Add(page);
        }

        /// <summary>
        /// Runs the command of the page with the page's parameter values.
        /// </summary>
        public CyErr Execute(BelmeRixCommandPage page, object sender)
        {
            return ExecutorProvider.Execute(page, sender);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Turns a command page into the command it stands for and runs it.
    /// </summary>
    internal abstract class BelmeRixCommandExecutorProviderBase
    {
        public abstract CyErr Execute(BelmeRixCommandPage page, object sender);
    }
}
