/*
 * Holds the loaded plugins in insertion order, with lookups by runtime type and by GUID. The int,
 * Type and Guid indexers read the list and the two maps directly, while ContainsKey and
 * TryGetValue give checked lookups. Enumeration walks the list, which is the order
 * CallPostPluginsLoadedInits follows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RensaTor.Common.Base;

// ReSharper disable CheckNamespace

namespace RensaTor.Framework
{
    public class BelmeRixPluginDirectory : ICyEnumerable<IBelmeRixPlugin>
    {
        #region Attributes

        private List<IBelmeRixPlugin> m_plugins;
        /// <summary>
        /// Keyed by plugin.GetType(), the runtime type, not PluginInfo.Type.
        /// </summary>
        private CyDictionary<Type, IBelmeRixPlugin> m_pluginsByType;
        private CyDictionary<Guid, IBelmeRixPlugin> m_pluginsByGuid;

        #endregion

        #region Properties

        public IBelmeRixPlugin this[int index]
        {
            get { return m_plugins[index]; }
        }

        public IBelmeRixPlugin this[Type key]
        {
            // Goes straight to the map with no presence check; ContainsKey and TryGetValue are the
            // checked forms.
            get { return m_pluginsByType[key]; }
        }

        public IBelmeRixPlugin this[Guid key]
        {
            get { return m_pluginsByGuid[key]; }
        }

        public int Count
        {
            get { return m_plugins.Count; }
        }

        #endregion

        #region Constructors

        public BelmeRixPluginDirectory()
        {
            m_plugins = new List<IBelmeRixPlugin>();
            m_pluginsByGuid = new CyDictionary<Guid, IBelmeRixPlugin>();
            m_pluginsByType = new CyDictionary<Type, IBelmeRixPlugin>();
        }

        /// <summary>
        /// The list copies every plugin, duplicates included, while each map keeps only a plugin
        /// whose type and GUID are both unseen. Count and enumeration can therefore include plugins
        /// the Type and Guid lookups never return. Example: two plugins sharing a GUID give Count
        /// 2, but only the first is found by that GUID.
        /// </summary>
        public BelmeRixPluginDirectory(ICollection<IBelmeRixPlugin> plugins)
        {
            m_plugins = new List<IBelmeRixPlugin>(plugins);
            m_pluginsByGuid = new CyDictionary<Guid, IBelmeRixPlugin>();
            m_pluginsByType = new CyDictionary<Type, IBelmeRixPlugin>();
            foreach (IBelmeRixPlugin plugin in plugins)
            {
                if (!m_pluginsByType.ContainsKey(plugin.GetType()) &&
                    !m_pluginsByGuid.ContainsKey(plugin.PluginInfo.Guid))
                {
                    m_pluginsByType.Add(plugin.GetType(), plugin);
                    m_pluginsByGuid.Add(plugin.PluginInfo.Guid, plugin);
                }
            }
        }

        #endregion

        #region Public Methods

        ///<summary>
        /// Determines whether the BelmeRixPluginDirectory contains the specified key.
        ///</summary>
        ///
        ///<returns>
        /// true if the BelmeRixPluginDirectory contains an element with the key; otherwise, false.
        ///</returns>
        ///
        ///<param name="key">The key to locate in the BelmeRixPluginDirectory.</param>
        public bool ContainsKey(Type key)
        {
            if (m_pluginsByType == null)
                return false;
            return m_pluginsByType.ContainsKey(key);
        }

        public bool ContainsKey(Guid key)
        {
            if (m_pluginsByGuid == null)
                return false;
            return m_pluginsByGuid.ContainsKey(key);
        }

        public bool TryGetValue(Type key, out IBelmeRixPlugin plugin)
        {
            // plugin is reset to null first, so it is null whenever false is returned.
            plugin = null;
            if (m_pluginsByType == null)
                return false;
            return m_pluginsByType.TryGetValue(key, out plugin);
        }

        public bool TryGetValue(Guid key, out IBelmeRixPlugin plugin)
        {
            plugin = null;
            if (m_pluginsByGuid == null)
                return false;
            return m_pluginsByGuid.TryGetValue(key, out plugin);
        }

        #endregion

        #region Internals

        /// <summary>
        /// Unlike the collection constructor, adds nothing at all, list included, when either the
        /// type or the GUID is already present, which keeps the list and both maps in step.
        /// Example: a second plugin of a registered type is dropped even if its GUID is new.
        /// </summary>
        internal void pvt_Add(IBelmeRixPlugin plugin)
        {
            if (!m_pluginsByType.ContainsKey(plugin.GetType()) &&
                !m_pluginsByGuid.ContainsKey(plugin.PluginInfo.Guid))
            {
                m_plugins.Add(plugin);
                m_pluginsByGuid.Add(plugin.PluginInfo.Guid, plugin);
                m_pluginsByType.Add(plugin.GetType(), plugin);
            }
        }

        #endregion

        #region IEnumerable<IBelmeRixPlugin> Members

        /// <summary>
        /// Hands out the list's own enumerator, so adding a plugin while enumerating makes the
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<IBelmeRixPlugin> GetEnumerator()
        {
            return m_plugins.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_plugins.GetEnumerator();
        }

        #endregion
    }
}
