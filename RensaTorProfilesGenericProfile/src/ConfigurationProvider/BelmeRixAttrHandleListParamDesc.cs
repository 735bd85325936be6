/*
 * Describes a configurable setting that holds a list of 16-bit values. The base BelmeRixParamDesc
 * is given the List<ushort> value type, a fresh default list and a BelmeRixNumberCollectionEditor
 * that shows items with CyneRenResource.AttrHandleCollectionDisplayFormat. It also gets a
 * BelmeRixAttrHandleListTypeConverter that splits text on ';'. The category, name and description
 * passed to the constructor are kept in fields and returned through the protected overrides.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAttrHandleListParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrHandleListParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(List<ushort>), ProtectedDefault, 
                   new BelmeRixNumberCollectionEditor<ushort>(CyneRenResource.AttrHandleCollectionDisplayFormat),
                   new BelmeRixAttrHandleListTypeConverter(';'), null, false,insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            // No fixed choice list is offered here, unlike
            // BelmeRixAutoLocalRandomBdAddrTypePropDesc, which supplies its allowed values through
            // this property.
            get { return null; }
        }

        protected static object ProtectedDefault
        {
            // A new one-element list is built on every read, so each descriptor receives its own
            // default object and changing one in place cannot affect another.
            get { return new BelmeRixClonableList<ushort>(new ushort[] { 0x0001 }); }
        }
    }
}
