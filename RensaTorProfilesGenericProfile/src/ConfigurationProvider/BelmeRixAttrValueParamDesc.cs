/*
 * Describes a setting whose value is a list of bytes. The base BelmeRixParamDesc is given a
 * BelmeRixAttrValueUITypeEditor for editing and a BelmeRixAttrValueTypeConverter for text, and
 * both are built with ':' as their separator. The default is a fresh one-byte list holding zero.
 * The constructor's display texts are stored and returned through the protected overrides.
 */
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAttrValueParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrValueParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixClonableList<byte>), ProtectedDefault,
                   new BelmeRixAttrValueUITypeEditor(':'),
                   new BelmeRixAttrValueTypeConverter(':'), null, false,insensitiveName)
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
            get { return null; }
        }

        protected static object ProtectedDefault
        {
            get 
            {
                // A new array and list are made on each read, so descriptors never share one
                // default list that could be changed in place.
                byte[] array = new byte[] { 0x00 };
                return new BelmeRixClonableList<byte>(array); 
            }
        }
    }
}
