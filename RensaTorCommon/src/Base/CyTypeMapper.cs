using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// This class is used to map a type GUID onto a Type.  Useful 
    /// for serializing and un-serializing objects.
    /// </summary>
    public class CyTypeMapper
    {

        #region Public Methods

        static CyTypeMapper()
        {
        }
        
        private CyTypeMapper()
        {
            this.m_mapper = new CyDictionary<Guid, Type>();
            this.m_mappedAssemblies = new List<String>();
            this.m_lock = new object();
            this.m_haveMapped = false;
            this.m_enumHandlers = new Dictionary<Type, ICyEnumArchiver>();
        }

        /// <summary>
        /// Returns the singleton instance of the CyTypeMapper
        /// </summary>
        public static CyTypeMapper GetInstance()
        {
            // Lazy creation with no lock, so two threads calling this at the same moment could
            // each construct an instance.
            if (_thisWrapper == null)
            {
                _thisWrapper = new CyTypeMapper();
            }
            return _thisWrapper;
        }

        /// <summary>
        /// Map a type GUID onto a type.
        /// </summary>
        /// <param name="typeGuid">The type GUID to map</param>
        /// <returns>The type from the mapping.</returns>
        /// <throws> Exception when the mapping fails. </throws>
        public Type MapType(Guid typeGuid)
        {
            Type t;
            lock (m_lock)
            {
                // Mapping runs once, on first use, over the entry assembly and its references, and
                // is never repeated here.
                if (!m_haveMapped)
                {
                    GetInstance().PvtDoInit(new CyPair<bool, IEnumerable<Assembly>>(false, new List<Assembly>()));
                }

                // An unknown GUID throws instead of returning null, so callers must handle the
                // exception.
                if (!m_mapper.TryGetValue(typeGuid, out t))
                {	// There was no type
                    throw new Exception ("No type found with requested GUID: '" + 
                                         typeGuid.ToString() + "'");
                }
            }
            return t;
        }


        /// <summary>
        /// Retrieves a ICyEnumArchiver for an enum class
        /// by calling the static method already registered
        /// by the enum class
        /// </summary>
        /// <param name="enumType">Type for the enum class</param>
        /// <returns>The ICyEnumArchiver</returns>
        public ICyEnumArchiver GetEnumHandler(Type enumType)
        {
            ICyEnumArchiver retval;
            lock (m_lock)
            {
                if (!m_haveMapped)
                {
                    GetInstance().PvtDoInit(new CyPair<bool, IEnumerable<Assembly>>(false, new List<Assembly>()));
                }
            }
            // This lookup happens outside the lock, after initialization.
            if(m_enumHandlers.TryGetValue(enumType, out retval))
            {				
                return retval;
            }
            else //could be a pre-1.1 case or version bump case 
            {// where the assemblies aren't built with the new attribute
               // descriptions for each enum class
                return null;
            }   
        }

        /// <summary>
        /// This method force maps the types of other assemblies and makes sure all 
        /// the registered types in those assemblies are mapped, by mapping referenced 
        /// assemblies and references of references of assemblies recursively
        /// </summary>
        /// <param name="relevantAsms">An IEnumerable of System.Reflection.Assemblies
        /// with the registered types that need to be mapped</param>
        public static void ForceTypeLoadFromAssemblies(IEnumerable<Assembly> relevantAsms)
        {
            CyTypeMapper instance = GetInstance();

            CyPair<bool, IEnumerable<Assembly>> initData = 
                new CyPair<bool, IEnumerable<Assembly>>(true, relevantAsms);

            // Mapping runs on its own thread with invariant culture, and this method returns
            // without waiting for it to finish.
            System.Threading.Thread t = CyBasic.CreateThreadWithInvariantCulture(
                new System.Threading.ParameterizedThreadStart(delegate(Object o)
                {
                    try
                    {
                        instance.PvtDoInit(o);
                    }
                    catch (Exception e)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        if (app != null && app.MessageManager != null)
                        {
                            NorleNo.Common.Base.bse.UnableToAddTypeToMapper(app.MessageManager, e.Message);
                        }
                    }
                }));

            t.Start(initData);
        }
        #endregion

        #region Private/Internal Methods

       
        /// <summary>
        /// Used to allow other classes that are also serialized
        /// to be mapped without needing Reflection
        /// </summary>
        /// <param name="start">The original Type or assembly</param>
        public static void pvt_MapTypesFromAssembly(Assembly start)
        {
            CyTypeMapper instance = GetInstance();
            instance.FindInterestingAssemblies(start);
        }

        /// <summary>
        /// Used to remap a type if the GUIDs don't match but the type names
        /// and namespaces do in certain serialization circumstances where
        /// a type is being renamed
        /// </summary>
        /// <param name="t">the type that is to be remapped</param>
        public void pvt_RemapType(Type t)
        {
            // Marking the mapper as mapped here stops a later lazy initialization from running the
            // full assembly scan.
            m_haveMapped = true;
            // Overwrites any existing entry for this GUID, unlike MapTypes, which only adds.
            m_mapper[t.GUID] = t;
        }

        /// <summary>
        /// Does the initialization of mapping the types registered to the
        /// desired type via a thread.
        /// </summary>
        /// <param name="initObj">The passed in arguments
        /// Object[0] = Optionally bool for if it should force already
        ///                mapped to map
        /// Object[1]  = The list of assemblies that need their types sent
        ///              into the MapTypes
        /// </param>
        private void PvtDoInit(Object initObj)
        {
            bool redoMappingOK = ((CyPair<bool, IEnumerable<Assembly>>)initObj).First;
            IEnumerable<Assembly> relevantAsms = ((CyPair<bool, IEnumerable<Assembly>>)initObj).Second;

            lock (m_lock)
            {
                // Forced calls from ForceTypeLoadFromAssemblies redo the scan; lazy calls stop
                // here once mapping is done.
                if (m_haveMapped && !redoMappingOK) return; // Already mapped

                Assembly start = System.Reflection.Assembly.GetEntryAssembly();
                // Allow us to find out the name of the assemblies (mostly for debugging purposes)
                FindInterestingAssemblies(start);

                foreach (Assembly a in relevantAsms)
                {
                    FindInterestingAssemblies(a);
                }

                m_haveMapped = true;
            }
        }

        /// <summary>
        /// Searches through the given assembly (and then by 
        /// loading assemblies that are referenced) to find the 
        /// registered types and map them to the approriate 
        /// string.
        /// </summary>
        /// <param name="start">The assembly to search through</param>
        /// <throws>Exception of mapping errors</throws>
        private void FindInterestingAssemblies(Assembly start)
        {
            // Each assembly is recorded before it is processed, which stops the recursion from
            // going round reference cycles.
            if (m_mappedAssemblies.Contains(start.FullName))
        	    return;

	        m_mappedAssemblies.Add(start.FullName);

	        // For each assembly reference, try loading the reference and also
	        // trying to map - error on loading are simply ignored
	        MapTypes(start);
	
	        // Assume this acquires every possible assembly (external and System too)
	        AssemblyName[] referencedAssemblies = start.GetReferencedAssemblies();

	        foreach (AssemblyName asmName in referencedAssemblies)
	        {
                Assembly curAssembly = null;
                // A reference that is already loaded is reused, and only missing ones are loaded
                // from disk.
                if ((curAssembly = GetLoadedAssembly(asmName)) == null)
                {
                    // This assembly is not loaded, so load it

                    try
                    {
                        curAssembly = Assembly.Load(asmName);

                        // Add this assembly to the map only after it is loaded (don't
                        // need much reflection if everything loads correctly)
                        string asmFullName = asmName.FullName;
                        // This Add throws if the name is already cached, and the catch below would
                        // then treat a loaded assembly as a load failure.
                        m_nameToAssembly.Add(asmFullName, curAssembly);
                    }
                    catch (Exception e)
                    {
                        // Could not load the assembly; write a message and ignore
                        CyApp app = CyApp.GetCurrentApp();
                        if (app != null)
                        {
                            NorleNo.Common.Base.CyStsMsgMgr mgr = app.MessageManager;
                            if (mgr != null)
                            {
                                NorleNo.Common.Base.bse.UnableToLoadTypeMapperAssembly(mgr,
                                    asmName.Name, e.Message);
                            }
                        }
                    }
                }

                // Recurse on the current assembly if it could be loaded
                // This should load all references of the application.	
                // (References of references get searched too)
                if (curAssembly != null)
                {
                    FindInterestingAssemblies(curAssembly);
                }
	         }// end for each reference in the assembly		
        }

        /// <summary>
        /// Gets the Assemblies in the current domain and sees
        /// if they contain the assembly name that is asked for.
        /// If so the assembly is returned, if not a null is returned
        /// (the requested assembly has not been loaded yet)
        /// </summary>
        /// <param name="asmName">The assembly name in question</param>
        /// <returns>The assembly or a null</returns>
        private Assembly GetLoadedAssembly(AssemblyName asmName)
        {
            string fullName = asmName.FullName;

            Assembly rightOne = null;
            // On a cache miss, every assembly in the AppDomain is added to the cache, so later
            // lookups can find them without rescanning.
            if (!m_nameToAssembly.TryGetValue(fullName, out rightOne))
            {
                // Not a loaded assembly OR Just not in our TypeMapper's list.
                // Slower but more correct to query the current domain - this := TypeMapper
                Assembly[] loaded = System.AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in loaded)
                {
                    string name = a.GetName().FullName;
                    if (!m_nameToAssembly.ContainsKey(name))
                    {
                        m_nameToAssembly.Add(name, a);
                        if (name == fullName)
                        {
                            rightOne = a;
                            // The scan stops at the match, so assemblies after it are not cached
                            // on this pass.
                            break;
                        }
                    }
                } // end foreach currently loaded assembly
            }
            return rightOne;
        }
        
        /// <summary>
        /// Actually maps a type's GUID (and if Enum creates the needed ICyEnumArchiver)
        /// to a .NET Type in the type mapper
        /// 
        /// This approach was chosen because a new attribute-based way of mapping
        /// the enum descriptions in CyStringConverter was found to not be able to be
        /// supported by assemblies not updated to the new implementation in u1.0,
        /// since the attributes would not be present in those assemblies. However,
        /// type mapping in this manner was presumably not considered in this previous situation;
        /// with the RenameType operation, mapping via a method is no longer a viable option
        /// and attribute is being used instead.
        /// </summary>
        /// <param name="curType">The type to analyze/map/create handlers</param>
        private void CreateEnumHandler(Type curType)
       {
            //It is an enum type! create an instance of it at this point
            Object newInstance = Activator.CreateInstance(curType, true);
            if (newInstance == null)
            {
                string message = "Activator.CreateInstance failed for type " + 
                    curType.FullName;
                throw new Exception(message);
            }
            ICyEnumArchiver instance = newInstance as ICyEnumArchiver;
            if (instance == null)
            {
                string message = "Class " + curType.FullName + " does not" +
                    " implement the ICyEnumArchiver interface";
                throw new Exception(message);
            }
            Type forType = instance.ForType;
            if (forType == null || !forType.IsEnum)
            {
                string message = "Class " + curType.FullName + "does not return a proper enum type";
                throw new Exception(message);
            }
            ICyEnumArchiver tmp;
            // Two handlers for the same enum throw, and the exception passes up to the caller of
            // MapTypes.
            if (m_enumHandlers.TryGetValue(forType, out tmp))
            {
                string message = "Class " + curType.FullName + " already has a handler " +
                    tmp.GetType().FullName + ". Duplicate handler " + instance.GetType().FullName;
                throw new Exception(message);
            }
                        
            m_enumHandlers[forType] = instance;

       }

        /// <summary>
        /// Attempts to map all the GUIDed types in an assembly into the TypeMapper for later
        /// deserialization of the serialized arrays of strings into their original object form.
        /// It also determines if the class is expected to be an enum type and will attempt
        /// to map/create an ICyEnumArchiver if so.
        /// Exceptions, such as not being able to create a handler or a mapping that already
        /// exists in the TypeMapper are reported to the user via the bse.UnableToAddTypeToMapper
        /// function.
        /// </summary>
        /// <param name="curAssembly">The assembly that has the classes within it
        /// to map and/or create enum handlers for.</param>
        private void MapTypes(Assembly curAssembly)
        {
            // Only assemblies marked with CyTypeMapperAssemblyAttribute are scanned, which keeps
            // the scan to opted-in assemblies.
            if (!curAssembly.IsDefined(typeof(CyTypeMapperAssemblyAttribute), 
                false))
            {
                return;
            }

            Type[] allTypes = curAssembly.GetTypes();

            foreach (Type curType in allTypes)
            {
                if (!curType.IsDefined(typeof(CyTypeMapperAttribute), false))
                {
                    continue;
                }

                bool isEnum = false, hasGuid = false;
                
                if (curType.IsDefined(typeof(CyEnumTypeArchiver), false))
                {
                    isEnum = true;
                    
                    // A type can carry both attributes; it then gets an enum handler and a GUID
                    // mapping.
                    CreateEnumHandler(curType);
                }

                if (curType.IsDefined(typeof(System.Runtime.InteropServices.GuidAttribute), false))
                {
                    hasGuid = true;
                }

                if (!isEnum && !hasGuid)
                {
                    System.Diagnostics.Trace.Assert(false, "Class " + curType.FullName +
                        " does not have a GUID or a CyEnumTypeArchiver attribute");
                }
                else if (hasGuid) // else there is no GUID for enum classes (enums are like singletons)
                {
                    try
                    {
                        // Add throws on a duplicate GUID, so the first type mapped for a GUID
                        // keeps it and later ones are only reported.
                        m_mapper.Add(curType.GUID, curType);
                    }
                    catch (Exception e)
                    {
                        // Message if necessary (duplicates are OK)
                        CyApp app = CyApp.GetCurrentApp();
                        if (app != null)
                        {
                            // Could be null!
                            NorleNo.Common.Base.CyStsMsgMgr mgr = app.MessageManager;
                            
                            if (mgr != null)
                            {
                                NorleNo.Common.Base.bse.UnableToAddTypeToMapper(mgr, e.Message);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Data Members (Private)
        private CyDictionary<Guid, Type> m_mapper;
        private List<string> m_mappedAssemblies;

        /// <summary>
        /// Lock object guarding the mapping
        /// </summary>
        private readonly Object m_lock;

        /// <summary>
        /// Whether the types have already been mapped
        /// </summary>
        private bool m_haveMapped;

        /// <summary>
        /// Container to hold the ICyEnumArchiver handlers, created at the same
        /// time as the mappings via reflection on the attribute tags
        /// by MapTypes. This functionality replaces dependency on just
        /// having a succcessful MapType call which doesn't work
        /// in the case of enums, but allows for the years-old funtionality 
        /// MapType(...) to continue working as expected
        /// </summary>
        private Dictionary<Type, ICyEnumArchiver> m_enumHandlers;
        private static CyTypeMapper _thisWrapper;

        /// <summary>
        /// Cache of assemblies by their full name
        /// </summary>
        private CyDictionary<string, Assembly> m_nameToAssembly =
                                               new CyDictionary<string, Assembly>();
        #endregion
    }

    /// <summary>
    /// A class whose Touch method can be called to make sure
    /// this assembly is loaded.
    /// </summary>
    public class CyTypeMapperTouch
    {
        /// <summary>
        /// Does nothing; calling it loads the assembly.
        /// </summary>
        public static void Touch()
        {
            // Calling this from another assembly makes the runtime load this one, so its types are
            // available to be mapped.
            return;
        }
    }
}
