/*
 * Holds a plugin's fixed metadata: type, GUID, version, name, company and description, all set
 * once by the constructor and exposed read-only. The loader uses the GUID as the key in both the
 * data repository and the plugin directory.
 */
using System;
using RensaTor.Common.Base;
using System.Reflection;

namespace RensaTor.Framework
{
    #region BelmeRixPluginInfo class

    public class BelmeRixPluginInfo
    {
        /// <summary>
        /// Offered for callers to pass as companyName; the constructor does not substitute it when
        /// companyName is null.
        /// </summary>
        public const string DEFAULT_COMPANY_NAME = "Example Devices Inc.";

        #region Attributes

        private Type m_type;
        private Guid m_guid;
        private Version m_version;
        private String m_name;
        private String m_companyName;
        private String m_description;

        #endregion

        #region Properties

        public Type Type
        {
            get { return m_type; }
        }

        public Guid Guid
        {
            get { return m_guid; }
        }

        public Version Version
        {
            get { return m_version; }
        }

        public String Name
        {
            get { return m_name; }
        }

        public String CompanyName
        {
            get { return m_companyName; }
        }

        public String Description
        {
            get { return m_description; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores every argument as given, with no null checks.
        /// </summary>
        public BelmeRixPluginInfo(Type type, Guid guid, Version version, String name, String companyName,
                               String description)
        {
            m_type = type;
            m_guid = guid;
            m_version = version;
            m_name = name;
            m_companyName = companyName;
            m_description = description;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Static helper that delegates to CyBasic.GetAssemblyInformationalVersion; it does not
        /// read or change any instance's Version.
        /// </summary>
        public static Version GetAssemblyVersion(Assembly assembly)
        {
            return CyBasic.GetAssemblyInformationalVersion(assembly);
        }

        #endregion
    }

    #endregion
}
