using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// New Attribute for marking a class as conforming to the new TypeMapper
    /// method
    /// </summary>
    [AttributeUsage(AttributeTargets.All, 
        AllowMultiple = false, Inherited = false)]
    public class CyTypeMapperAttribute: Attribute
    {
    }

    /// <summary>
    /// Defines an assembly as one containing type mapped classes
    /// (that is, classes that implement the CyTypeMapperAttribute).
    /// 
    /// By defining an assembly as one containing type mapped classes
    /// via the assembly attribute and then opting in to CyTypeMapper operation
    /// by calling CyTypeMapper.pvt_MapTypesFromAssembly(...)
    /// enables runtime mapping of the GUIDs of the classes themselves to
    /// Types via the CyTypeMapper so that the standard functions like
    /// CyStringConverterHelper::Serialize and DeSerialize may accept the strings
    /// serialized by classes (and themselves) in assemblies of differing versions
    /// (and GUIDs).
    /// 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly,
        AllowMultiple = false, Inherited = false)]
    public class CyTypeMapperAssemblyAttribute: Attribute
    {
    }


    /// <summary>
    /// Designates a class as an Enum class that will take fewer
    /// steps in the CyTypeMapper to initialize and use as a type
    /// mapped class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
        AllowMultiple = false, Inherited = false)]
    public class CyEnumTypeArchiver: Attribute
    {
    }

    /// <summary>
    /// Derive a subclass with a protected parameterless constructor and mark it with
    /// CyEnumTypeArchiver; MapTypes then creates it through reflection.
    /// </summary>
    public class CyEnumArchiver<T> : ICyEnumArchiver
    {
        private Type m_type;

        protected CyEnumArchiver()
        {
            this.m_type = typeof(T);
        }

        #region  ICyEnumArchiver

        Type ICyEnumArchiver.ForType
        {
            get { return m_type; }
        }

        ushort ICyEnumArchiver.Version
        {
            // The version is always 0, and DeSerialize rejects any other version.
            get { return 0;}
        }

        string ICyEnumArchiver.Serialize(Object obj)
        {
            CheckSerializeArg(obj);

            // Enum.ToString gives the member name, or a comma-separated list for flags, which
            // Enum.Parse turns back into the value.
            return obj.ToString();
        }

        Object ICyEnumArchiver.DeSerialize(string str, ushort version)
        {
            if(version != 0 )
            {
                throw new CySerializationException("Expecting version 0");
            }
            // Parsing is case-sensitive and throws on an unknown name.
            return Enum.Parse(m_type, str);
        }

        #endregion

        protected void CheckSerializeArg(Object obj)
        {
            //Check if it's null
            if(obj == null)
            {
                string message = "Null object passed to " + 
                    this.GetType().Name + ".Serialize()";
                throw new CySerializationException(message);
            }
            // The type must match exactly, so a value of another enum type, or a boxed integer, is
            // rejected.
            if (obj.GetType() != this.m_type)
            {
                string message = "Invalid object of type '" + 
                    obj.GetType().FullName + "' passed to type handler " +
                    this.GetType().Name + ".Serialize()";
                throw new CySerializationException(message);
            }

        }
    }


}
