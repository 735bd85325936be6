using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using System.Threading;


namespace RensaTor.Common
{
    /// <summary>
    /// CysSmart kits files manager
    /// </summary>
    public class RensaTorKitInfoMgr : IRensaTorKitInfoMgr
    {
        /// <summary>
        /// RensaTor registry key name
        /// </summary>
        private const string RENSATOR_KIT_REGISTRY_KEY = "rensatorkitinfo";

        /// <summary>
        /// List of RensaTor kits
        /// </summary>
        private List<RensaTorKitInfo> m_kits;

        /// <summary>
        /// Indicates that Rensator kits is loaded 
        /// </summary>
        private bool m_isKitsLoaded;

        /// <summary>
        /// Rensator kit info serializer
        /// </summary>
        private XmlSerializer m_serializer;

        /// <summary>
        /// Resolved once per instance from the install location; validating every kit file needs
        /// this schema file.
        /// </summary>
        readonly private string RENSATOR_KIT_INFO_XSD_LOCATION = Path.Combine(CyApp.GetCurrentApp().InstallLocation, Path.Combine("dtd", "rensatorkitinfo.xsd"));

        /// <summary>
        /// Status indicates that rensator kits files are loaded
        /// </summary>
        public bool KitsLoaded
        {
            get
            {
                return m_isKitsLoaded;
            }
        }

        /// <summary>
        /// Rensator kits files
        /// </summary>
        public IEnumerable<RensaTorKitInfo> RensaTorKits
        {
            get
            {
                // Returns the live list; ForceLoadKits clears and refills it, so enumerating it
                // during a reload throws.
                return m_kits;
            }
        }

        public RensaTorKitInfoMgr()
        {
            m_kits = new List<RensaTorKitInfo>();
            m_isKitsLoaded = false;
            m_serializer = new XmlSerializer(typeof(RensaTorKitInfo));
        }

        /// <summary>
        /// serializedXml is opened as a file path. Returns default(T) when the XML cannot be
        /// deserialized; I/O errors from opening the file are not caught.
        /// </summary>
        private static T Deserialize<T>(string serializedXml, XmlSerializer serializer)
        {
            /// Initialize xml return type
            T returnVal = default(T);

            using (StreamReader reader = new StreamReader(serializedXml))
            {
                try
                {
                    returnVal = (T)serializer.Deserialize(reader);

                }
                catch (InvalidOperationException)
                {
                }
            }

            return returnVal;

        }

        /// <summary>
        /// True only when the file exists, can be opened, and loads fully under schema validation.
        /// </summary>
        private bool IsKitInfoXmlValid(string infoXmlPath)
        {
            bool result = false;
            XmlDocument xmlDoc = null;

            // First check a file if exist
            if (File.Exists(infoXmlPath))
            {
                xmlDoc = new XmlDocument();

                //
                // In Windows Vista and 7 issue opening and closing files may cause "access denied" problem
                // if they were just accessed by another file handling. So we retry opening file for a few times
                // and introduce sleep calls between retries.
                // 
                try
                {

                    FileStream fileStream = null;
                    String errorMessage = string.Empty;
                    // Up to 200 attempts with 10 ms sleeps, so about 2 seconds before giving up
                    // and returning false.
                    for (int retriesToOpenFile = 0; retriesToOpenFile < 200; retriesToOpenFile++)
                    {
                        try
                        {
                            fileStream = File.Open(infoXmlPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            break;
                        }
                        catch (Exception e)
                        {
                            // introduce sleep
                            Thread.Sleep(10);
                            errorMessage = e.Message;
                        }
                    }

                    if (null == fileStream)
                    {
                        // file could not be opened
                        return false;
                    }
                    XmlSchemaSet schemas = new XmlSchemaSet();
                    // The empty target namespace matches the root element, which is declared with
                    // no namespace. A failure loading the schema is not caught in this method and
                    // reaches the caller.
                    schemas.Add(string.Empty, RENSATOR_KIT_INFO_XSD_LOCATION);

                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With no validation handler set, the first schema error throws, which leaves
                    // result false.
                    settings.ValidationType = ValidationType.Schema;
                    settings.Schemas = schemas;

                    XmlReader reader;
                    try
                    {
                        reader = XmlReader.Create(fileStream, settings);
                        using (reader)
                        {
                            xmlDoc.Load(reader);
                        }
                        

                        result = true;

                    }
                    catch (Exception)
                    {
                        fileStream.Close();
                        xmlDoc = null;
                    }
                    finally
                    {
                        // close opened file stream
                        fileStream.Close();
                        xmlDoc = null;
                    }
                }
                catch (ApplicationException)
                {
                    xmlDoc = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Parse rensator kit xml and deserialize object
        /// </summary>
        /// <param name="kitInfoXmlPath">rensator keit info xml file</param>
        private RensaTorKitInfo ParseKitInfoXml(string kitInfoXmlPath)
        {
            Object returnVal = null;
            RensaTorKitInfo kitInfo = null;

            // The file is validated first because the serializer itself does not check it against
            // the schema.
            if (IsKitInfoXmlValid(kitInfoXmlPath))
            {
                returnVal = Deserialize<RensaTorKitInfo>(kitInfoXmlPath, m_serializer);
            }

            // parsed successfully
            if (null != returnVal)
            {
                kitInfo = (RensaTorKitInfo)returnVal;

                // get rensator kit path
                if (kitInfo.Firmwares != null)
                {
                    var kitPath = System.IO.Path.GetDirectoryName(kitInfoXmlPath);
                    foreach (var fw in kitInfo.Firmwares)
                    {
                        // Firmware paths are relative to the kit file's folder. For
                        // C:\Kits\A\kit.xml and Path ..\fw\a.hex, Combine gives
                        // C:\Kits\A\..\fw\a.hex before RemoveRelatives. An absolute Path is kept
                        // as is; a missing Path throws, and ForceLoadKits then skips the kit.
                        fw.Path = CyPathUtil.RemoveRelatives(System.IO.Path.Combine(kitPath, fw.Path));
                    }
                }
            }

            return kitInfo;
        }

        /// <summary>
        /// Enumerate RensaTor locations and load Rensator kits files.
        /// </summary>
        public void LoadKits()
        {
            if (m_isKitsLoaded == true)
            {
                return;
            }

            // load and enumerate rensator kit info files
            ForceLoadKits();

            return;
        }

        /// <summary>
        /// Enumerate RensaTor locations and load Rensator kits files.
        /// </summary>
        public void ForceLoadKits()
        {
            // clear the list before loading kits
            m_kits.Clear();

            // The list is cleared first, so kits whose registry entries were removed drop out; if
            // the parent key cannot be read, the list stays empty and the failure is reported
            // through the message manager.
            try
            {
                CyErr errStatus;

                using (RegistryKey regKeyParent = Registry.LocalMachine.OpenSubKey(CyApp.LiveUpdateClientsRegPath, false))
                {
                    if (null != regKeyParent)
                    {
                        string[] keyNames = regKeyParent.GetSubKeyNames();

                        foreach (var keyName in keyNames)
                        {
                            // Each subkey is handled on its own, so one unreadable entry or bad
                            // kit file does not stop the rest.
                            try
                            {
                                RegistryKey childKey = regKeyParent.OpenSubKey(keyName);

                                if (null == childKey)
                                {
                                    continue;
                                }

                                using (childKey)
                                {
                                    // Subkeys without the rensatorkitinfo value are skipped.
                                    object regValue = childKey.GetValue(RENSATOR_KIT_REGISTRY_KEY);
                                    if (null == regValue)
                                    {
                                        continue;
                                    }

                                    string kitInfoXmlPath = regValue.ToString();

                                    if (CyFile.Exists(kitInfoXmlPath, out errStatus))
                                    {
                                        RensaTorKitInfo kitInfo = ParseKitInfoXml(kitInfoXmlPath);

                                        if (null != kitInfo)
                                        {
                                            // Kits are added in subkey order with no duplicate
                                            // check.
                                            m_kits.Add(kitInfo);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //It's possible that these registry keys are paths and values determined by installers, 
                                //we do not control it here but we do keep moving
                            }
                        }
                    }
                }

                m_isKitsLoaded = true;
            }
            catch (Exception e)
            {
                RensaTor.Common.Base.cmn.UnableToAccessRegistryEntry(CyApp.CurrentMsgMgr, CyApp.LiveUpdateClientsRegPath, e.Message);
            }
        }

        /// <summary>
        /// Return the RensaTor kit info 
        /// </summary>
        /// <param name="kitName">RensaTor Kit name</param>
        /// <returns>RensaTor Kit Info</returns>
        public RensaTorKitInfo GetKitInfo(string kitName)
        {
            RensaTorKitInfo returnVal = null;

            // Null or empty names return null. Matching is case-sensitive and the first kit with
            // that name wins.
            if (false == string.IsNullOrEmpty(kitName))
            {
                foreach (RensaTorKitInfo kit in m_kits)
                {
                    if (kitName.Equals(kit.KitName))
                    {
                        returnVal = kit;
                        break;
                    }
                }
            }

            return returnVal;
        }
    }
}
