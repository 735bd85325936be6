using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;
using RensaTor.Common.Base;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// Windows device helpers of the dongle channel manager: whether WMI can be used, and the
    /// Win32_PnPEntity properties that the device filter matches.
    /// </summary>
    public static class BelmeRixWinDevice
    {
        /// <summary>
        /// False where System.Management is not implemented (Mono): there every WMI call throws
        /// NotImplementedException, and a half-built ManagementEventWatcher kills the process from
        /// its finalizer, so no WMI object may be built.
        /// </summary>
        public static bool IsWmiImplemented
        {
            get
            {
                return Type.GetType("Mono.Runtime") == null;
            }
        }

        /// <summary>
        /// The properties of one Win32_PnPEntity, read from WMI or given by a channel impl provider.
        /// Property names are matched without regard to case, as WMI does.
        /// </summary>
        public class Win32PnpEntityInfo
        {
            private readonly Dictionary<string, object> m_properties;

            public Win32PnpEntityInfo(IDictionary<string, object> properties)
            {
                m_properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
            }

            public Win32PnpEntityInfo(ManagementBaseObject entity)
            {
                m_properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (PropertyData property in entity.Properties)
                {
                    m_properties[property.Name] = property.Value;
                }
            }

            /// <summary>
            /// The value of the named property, or null when the entity has none.
            /// </summary>
            public object this[string propertyName]
            {
                get
                {
                    object value;
                    m_properties.TryGetValue(propertyName, out value);
                    return value;
                }
            }

            /// <summary>
            /// Whether the device's property named by key matches value, a regular expression
            /// compared without regard to case; for a list property (such as HardwareID) any item
            /// may match. A device without that property does not match, and err tells why.
            /// </summary>
            public static bool IsMatch(Win32PnpEntityInfo device, string key, string value, out CyErr err)
            {
                err = CyErr.OK;

                object property = device[key];
                if (property == null)
                {
                    err = new CyErr("The device has no property " + key + ".");
                    return false;
                }

                string[] items = property as string[];
                if (items == null)
                {
                    items = new string[] { property.ToString() };
                }

                foreach (string item in items)
                {
                    if (item != null && Regex.IsMatch(item, value, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
