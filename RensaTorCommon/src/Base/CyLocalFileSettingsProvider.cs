/*
 * Keeps settings values in a flat XML file: a settings root with setting children, each carrying a
 * name attribute and the serialized value as its text. GetPropertyValues reads the whole file into
 * a name-value map and builds one value per requested property, using the stored text where there
 * is one. SetPropertyValues reads the same map, merges the changed values into it and rewrites the
 * whole file. The path is built from the context's GroupName, plus SettingsKey when it is set.
 * Reset deletes the file, and values from earlier versions are never carried over.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Keeps the values of a settings class in a local XML file under CyApp.AppDataPath, one
    /// file per settings class (named after the class). A setting without a stored value has
    /// its default value.
    /// </summary>
    public class CyLocalFileSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        const string FILE_EXTENSION = ".settings";
        const string ROOT_ELEMENT = "settings";
        const string SETTING_ELEMENT = "setting";
        const string NAME_ATTRIBUTE = "name";

        public override string ApplicationName
        {
            get { return Application.ProductName; }
            // Assignments are ignored; the name is always the Windows Forms product name.
            set { }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // Falls back to the class name because the base Initialize rejects a null or empty
            // provider name.
            base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
        }

        /// <summary>
        /// The file that holds the values of the settings class named in the context.
        /// </summary>
        private static string GetSettingsFilePath(SettingsContext context)
        {
            string groupName = (string)context["GroupName"];
            string settingsKey = (string)context["SettingsKey"];
            if (!string.IsNullOrEmpty(settingsKey))
            {
                // For example, group Main with key Dev gives Main.Dev.settings; without a key the
                // file is Main.settings.
                groupName += "." + settingsKey;
            }
            return Path.Combine(CyApp.AppDataPath, groupName + FILE_EXTENSION);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // The file is read on every call. A missing file gives an empty map, so every property
            // gets its default.
            NameValueCollection stored = ReadFile(GetSettingsFilePath(context));
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                string text = stored[property.Name];
                if (text != null)
                {
                    // Setting SerializedValue leaves the value to be deserialized when it is first
                    // read.
                    value.SerializedValue = text;
                }
                // Freshly loaded values are marked clean, so a save with no changes skips them.
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string path = GetSettingsFilePath(context);
            // Reading the existing file first keeps the entries of properties not in this
            // collection, and of values skipped below.
            NameValueCollection stored = ReadFile(path);
            foreach (SettingsPropertyValue value in collection)
            {
                // A value never read nor set keeps what the file holds (Mono would write it as "").
                if (!value.Deserialized && !value.IsDirty) continue;
                object serialized = value.SerializedValue;
                if (serialized == null)
                {
                    // A null serialized value removes the entry, so the setting reads back as its
                    // default.
                    stored.Remove(value.Name);
                }
                else
                {
                    stored[value.Name] = serialized.ToString();
                }
                value.IsDirty = false;
            }
            // The whole file is rewritten even when every value was skipped.
            WriteFile(path, stored);
        }

        #region IApplicationSettingsProvider
        /// <summary>
        /// Drops the stored values, so every setting has its default value again.
        /// </summary>
        public void Reset(SettingsContext context)
        {
            string path = GetSettingsFilePath(context);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Values of an earlier version are not kept; the value returned has none.
        /// </summary>
        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            return new SettingsPropertyValue(property);
        }

        /// <summary>
        /// There is nothing to migrate, since GetPreviousVersion returns values without stored
        /// data.
        /// </summary>
        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
        }
        #endregion

        private static NameValueCollection ReadFile(string path)
        {
            NameValueCollection stored = new NameValueCollection();
            if (!File.Exists(path))
            {
                return stored;
            }
            XmlDocument doc = new XmlDocument();
            // Load throws on a malformed file; nothing here catches it, so the exception reaches
            // whoever asked for the settings.
            doc.Load(path);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                // Non-element nodes such as comments and whitespace, and elements with other
                // names, are ignored.
                if (element != null && element.Name == SETTING_ELEMENT)
                {
                    // If two elements share a name, the later one wins, because the indexer
                    // replaces the value. An element without a name attribute is stored under the
                    // empty key.
                    stored[element.GetAttribute(NAME_ATTRIBUTE)] = element.InnerText;
                }
            }
            return stored;
        }

        private static void WriteFile(string path, NameValueCollection stored)
        {
            // Creates the data folder when it is missing, because XmlWriter.Create would fail on a
            // path whose folder does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(path, xmlSettings))
            {
                writer.WriteStartElement(ROOT_ELEMENT);
                foreach (string name in stored.AllKeys)
                {
                    writer.WriteStartElement(SETTING_ELEMENT);
                    writer.WriteAttributeString(NAME_ATTRIBUTE, name);
                    // WriteString escapes characters such as < and &, so ReadFile gets the
                    // original text back through InnerText.
                    writer.WriteString(stored[name]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
