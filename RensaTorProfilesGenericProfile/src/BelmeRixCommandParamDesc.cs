using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// This facilitates a single serializable bag of all the properties used to generate a command.
    /// The provider can create these things and plug them right into CyPropertyGrids.
    /// </summary>
    public class BelmeRixCommandParamBag : CyPropBag
    {
        /// <summary>
        /// A variable to deal with the hiding of the displayname in the parent.
        /// </summary>
        private readonly string m_localizedName;

        /// <summary>
        /// Copy constructor required.
        /// </summary>
        public BelmeRixCommandParamBag(BelmeRixCommandParamBag orig) : base(orig) { m_localizedName = orig.m_localizedName; }

        /// <summary>
        /// Internal constructor for creating my own bags
        /// </summary>
        public BelmeRixCommandParamBag(string insensitiveName, string localizedName) : base(string.Empty, insensitiveName)
        {
            // The name is kept here because the LocalizedName setter below discards assignments.
            // This keeps the display name fixed for the life of the bag.
            m_localizedName = localizedName;
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        /// <returns></returns>
        public override CyPropBag Clone()
        {
            BelmeRixCommandParamBag retVal = null; 
            try
            {
                // This needs a public constructor taking the runtime type. A derived bag without
                // one makes Clone return null, and callers that cast the result then get a null
                // bag.
                retVal = (BelmeRixCommandParamBag)Activator.CreateInstance(this.GetType(), new object[] { this });
            }
            catch (MissingMethodException)
            {
                // This shouldn't be an issue, it just means no copy constructor is found
            }
            catch (Exception)
            {
                // We don't expect this to ever happen.
                Debug.Assert(false);
            }
            return retVal;
        }

        /// <summary>
        /// Hides it so accidentally changing it doesn't happen.
        /// </summary>
        public override string LocalizedName { get { return m_localizedName; } set { } }
    }
   
    /// <summary>
    /// The descriptor for a command parameter.  Optimized for this situation.
    /// </summary>
    [DebuggerDisplay("Name = {Name}")]
    public abstract class BelmeRixParamDesc : CyPropDescriptor
    {
        /// <summary>
        /// Derived class returns the strings to return for the description, category, and name of this descriptor
        /// Localized.
        /// </summary>
        protected abstract string ProtectedCategory { get; }
        /// <summary>
        /// The name is also used as the display name, so it should already be localized.
        /// </summary>
        protected abstract string ProtectedName { get; }
        protected abstract string ProtectedDesc { get; }
        /// <summary>
        /// This collection becomes the standard-values list shown by the converter, and it is read
        /// again on every access.
        /// </summary>
        protected virtual ICollection ProtectedValues { get { return null; } }

        /// <summary>
        /// GetValues always synthesizes its result, typically from the converter so there is no need to override this.
        /// </summary>
        public override ICollection ValueSet { get { return ProtectedValues; } protected set { base.ValueSet = value; } }

        /// <summary>
        /// The category name
        /// </summary>
        public override string Category { get { return ProtectedCategory; } }
        
        /// <summary>
        /// The internal name.
        /// </summary>
        public override string Name { get { return ProtectedName; } }

        /// <summary>
        /// The external name.
        /// </summary>
        public override string DisplayName { get { return this.Name; } }

        /// <summary>
        /// The localized description
        /// </summary>
        public override string Description { get { return ProtectedDesc; } }

        /// <summary>
        /// The copy constructor
        /// </summary>
        /// <param name="orig"></param>
        protected BelmeRixParamDesc(BelmeRixParamDesc orig) : base(orig) 
        {
            // The copy shares the deferred converter from the original but gets its own proxy
            // wrapped around it.
            this.m_converter = new BelmeRixCommandProviderProxyTypeConverter(m_converter.DeferredConverter);
        }

        /// <summary>
        /// Constructor.  See base constructor.
        /// </summary>
        public BelmeRixParamDesc(Type paramType, object defaultValue, 
                                   object editor, TypeConverter converter, 
                                   CyPropValidator validator, bool isExclusive, string insensitiveName)
            : base(paramType, "DefaultName", defaultValue, "DefaultDesc", "DefaultCategory", 
                   editor, converter, validator, isExclusive, null, CySerializationMode.ComponentModel, insensitiveName)
        {
            // The converter given to the base is wrapped, so property grids ask this proxy for
            // standard values before they reach the supplied converter.
            this.m_converter = new BelmeRixCommandProviderProxyTypeConverter(m_converter.DeferredConverter);
        }

        /// <summary>
        /// Clone this descriptor using copy constructor.
        /// </summary>
        public override CyPropDescriptor Clone()
        {
            BelmeRixParamDesc retVal = null;
            try
            {
                // This uses the same copy-constructor lookup as the bag. A derived descriptor
                // without a public one makes Clone return null.
                retVal = (BelmeRixParamDesc)Activator.CreateInstance(this.GetType(), new object[] { this } );
            }
            catch (MissingMethodException)
            {
                // This shouldn't be an issue, it just means no copy constructor is found
            }
            catch (Exception)
            {
                // We don't expect this to ever happen.
                Debug.Assert(false);
            }
            return retVal;
        }

        /// <summary>
        /// Hides the default implementer to guarantee that when GetValue is called, it uses the default value.
        /// Also typically, you shouldn't call this.
        /// </summary>
        public override object GetValue(object component)
        {
            // On first read, an unset value is filled in from the default. The descriptor passes
            // itself as the component, so later reads see the stored default and not null.
            if (null == m_value)
            {
                SetValue(this, this.DefaultValue);
            }
            return base.GetValue(component);
        }

                /// <summary>
        /// This converter is used to ensure the bags can talk to the descriptors if necessary.
        /// I do not expect it is, but you never know.
        /// </summary>
        internal class BelmeRixCommandProviderProxyTypeConverter : CyProxyTypeConverter
        {
            public BelmeRixCommandProviderProxyTypeConverter(TypeConverter defer)
                : base(defer) { }

            /// <summary>
            /// ITypeDescriptorContext has Instance which we can set to the bag.  We cannot include PropertyGrid with
            /// CyPropBag because it is in the Common project, however.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
            {
                // For any other kind of descriptor, the standard base behavior is used instead of
                // the value set.
                if (ctx.PropertyDescriptor is CyPropDescriptor)
                {
                    CyPropDescriptor bag = (ctx.PropertyDescriptor as CyPropDescriptor);
                    if (null == bag.ValueSet)
                    {
                        // With no value set, the wrapped converter decides what values to offer:
                        // an enum value that has several names is offered once, and one the
                        // converter has no text for is not offered.
                        return new StandardValuesCollection(DeferredConverter.GetStandardValues(ctx).Cast<object>().Distinct()
                            .Where(v => !string.IsNullOrEmpty(DeferredConverter.ConvertToString(ctx, v))).ToArray());
                    }
                    else
                    {
                        // A value set on the descriptor takes priority over the wrapped
                        // converter's values.
                        return new StandardValuesCollection(bag.ValueSet);
                    }
                }
                else
                {
                    return base.GetStandardValues(ctx);
                }
            }

            /// <summary>
            /// ITypeDescriptorContext has Instance which we can set to the bag.  We cannot include PropertyGrid with
            /// CyPropBag because it is in the Common project, however.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
            {
                if (ctx.PropertyDescriptor is CyPropDescriptor)
                {
                    CyPropDescriptor bag = (ctx.PropertyDescriptor as CyPropDescriptor);
                    if (null == bag.ValueSet)
                    {
                        return DeferredConverter.GetStandardValuesExclusive(ctx);
                    }
                    else
                    {
                        // With a value set, only the descriptor's own flag decides whether free
                        // text is allowed.
                        return bag.IsExclusive;
                    }
                }
                else
                {
                    return base.GetStandardValuesExclusive(ctx);
                }
            }

            /// <summary>
            /// ITypeDescriptorContext has Instance which we can set to the bag.  We cannot include PropertyGrid with
            /// CyPropBag because it is in the Common project, however.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
            {
                if (ctx.PropertyDescriptor is CyPropDescriptor)
                {
                    CyPropDescriptor bag = (ctx.PropertyDescriptor as CyPropDescriptor);
                    if (null == bag.ValueSet)
                    {
                        return DeferredConverter.GetStandardValuesSupported(ctx);
                    }
                    else
                    {
                        // Having a value set is enough to show a drop-down.
                        return true;
                    }
                }
                else
                {
                    return base.GetStandardValuesSupported(ctx);                
                }
            }
        }
    }
}
