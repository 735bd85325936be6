/*
 * Property bag whose localized name is fixed at construction, with a copy constructor that Clone
 * reaches by reflection.
 */
using System;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixParamBag: CyPropBag
    {
        #region private data members

        private readonly string m_localizedName;

        #endregion
        
        #region constructor / destructor

        public BelmeRixParamBag(BelmeRixParamBag orig)
            : base(orig)
        {
            // The CyPropBag base cannot reach this private field, so the copy constructor copies
            // it here.
            m_localizedName = orig.m_localizedName;
        }
        
        public BelmeRixParamBag(string insensitiveName, string localizedName)
            : base(string.Empty, insensitiveName)
        {
            m_localizedName = localizedName;
        }

        #endregion

        public override CyPropBag Clone()
        {
            BelmeRixParamBag bag = null;
            try
            {
                // Finds a constructor of the runtime type that accepts this bag. A subclass cloned
                // this way needs such a constructor; if none exists or it throws, the exception is
                // swallowed and null is returned.
                bag = (BelmeRixParamBag)Activator.CreateInstance(GetType(), this);
            }
            catch (MissingMethodException) { }
            catch (Exception) { }

            return bag;
        }

        #region overrides

        public override string LocalizedName
        {
            get { return m_localizedName; }
            // Assignments are ignored, so the name passed to the constructor stays in effect.
            set { }
        }

        #endregion
    }
}
