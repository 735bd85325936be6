/*
 * Defines the command pages for characteristic-descriptor reads, writes and discovery, plus the
 * MTU exchange page. Each page passes a fixed English name and a localized page name to
 * BelmeRixCommandPage. Each constructor then calls its own PopulatePage, which calls one
 * Add...Param method per parameter, and each of those hands a parameter descriptor to
 * AddCommandParameter. Descriptors on one page share a category string made by filling
 * ParameterCategoryFormat with that page's localized name. The long read, long write and
 * discover-all pages also set SupportsCancellation before any parameter is added.
 */
using System;
using RensaTor;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Command page class for Read Char Descriptor operation.
    /// </summary>
    class BelmeRixReadDescriptorPage : BelmeRixCommandPage
    {
        /// <summary>
        /// PopulatePage runs in the constructor body, after the base constructor. A derived page
        /// that overrides it would run its override before its own constructor body.
        /// </summary>
        public BelmeRixReadDescriptorPage() :
            base("Read Characteristic Descriptor", TelbeVoResource.ReadCharacteristicDescriptorPageName)
        {
            PopulatePage();
        }

        /// <summary>
        /// Only the attribute handle is needed for a descriptor read. Any override also runs during
        /// construction, so it cannot rely on state set later in a derived constructor.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddAttrHandleParam();
        }

        /// <summary>
        /// The category is ParameterCategoryFormat filled with this page's localized name, so every
        /// parameter added to this page shares one category. The English "Attribute Handle" is
        /// fixed, while the display name and description come from resources.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("Attribute Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.ReadCharacteristicDescriptorPageName),
                    TelbeVoResource.AttrHandleParamLocalizedName,
                    TelbeVoResource.ReadCharacteristicDescriptorAttrHandleParamDesc));
        }
    }

    /// <summary>
    /// Command page class for Read Long Char Descriptor operation.
    /// </summary>
    class BelmeRixReadLongDescriptorPage : BelmeRixCommandPage
    {
        public BelmeRixReadLongDescriptorPage() :
            base("Read Long Characteristic Descriptor", TelbeVoResource.ReadLongCharacteristicDescriptorPageName)
        {
            // The flag is set before PopulatePage, so it is already true when the parameters are
            // added.
            SupportsCancellation = true;

            PopulatePage();
        }

        /// <summary>
        /// The handle is added before the offset, and the parameters are added in the order these
        /// calls make them.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddAttrHandleParam();
            AddOffsetParam();
        }

        protected virtual void AddAttrHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("Attribute Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.ReadLongCharacteristicDescriptorPageName),
                    TelbeVoResource.AttrHandleParamLocalizedName,
                    TelbeVoResource.ReadLongCharacteristicDescriptorAttrHandleParamDesc));
        }

        /// <summary>
        /// The offset uses BelmeRixAttrValueOffsetParamDesc, not a handle descriptor. Only its
        /// description resource differs from the offset on the Write Long page.
        /// </summary>
        protected virtual void AddOffsetParam()
        {
            AddCommandParameter(
                new BelmeRixAttrValueOffsetParamDesc("Offset",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.ReadLongCharacteristicDescriptorPageName),
                    TelbeVoResource.OffsetParamLocalizedName,
                    TelbeVoResource.ReadLongCharacteristicDescriptorOffsetParamDesc)); 
        }
    }

    /// <summary>
    /// Command page class for Write Char Descriptor operation.
    /// </summary>
    class BelmeRixWriteDescriptorPage : BelmeRixCommandPage
    {
        public BelmeRixWriteDescriptorPage() :
            base("Write Characteristic Descriptor", TelbeVoResource.WriteCharacteristicDescriptorPageName)
        {
            PopulatePage();
        }

        /// <summary>
        /// Handle then value; this short write has no offset parameter and leaves
        /// SupportsCancellation unset.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddAttrHandleParam();
            AddValueParam();
        }

        protected virtual void AddAttrHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("Attribute Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.WriteCharacteristicDescriptorPageName),
                    TelbeVoResource.AttrHandleParamLocalizedName,
                    TelbeVoResource.WriteCharacteristicDescriptorAttrHandleParamDesc));
        }

        /// <summary>
        /// The value descriptor takes this page's category and the write-specific description
        /// resource.
        /// </summary>
        protected virtual void AddValueParam()
        {
            AddCommandParameter(
                new BelmeRixAttrValueParamDesc("Value",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.WriteCharacteristicDescriptorPageName),
                    TelbeVoResource.ValueParamLocalizedName,
                    TelbeVoResource.WriteCharacteristicDescriptorValueParamDesc));

        }
    }

    /// <summary>
    /// Command page class for Write Long Char Descriptor operation.
    /// </summary>
    class BelmeRixWriteLongDescriptorPage : BelmeRixCommandPage
    {
        public BelmeRixWriteLongDescriptorPage() :
            base("Write Long Characteristic Descriptor", TelbeVoResource.WriteLongCharacteristicDescriptorPageName)
        {
            // Long writes can be cancelled, like long reads; the plain write page above does not
            // set this.
            SupportsCancellation = true;

            PopulatePage();
        }

        /// <summary>
        /// Three parameters in this order: handle, offset, value. That matches the Write Long
        /// page's offset-then-value layout.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddAttrHandleParam();
            AddOffsetParam();
            AddValueParam();
        }

        protected virtual void AddAttrHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("Attribute Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.WriteLongCharacteristicDescriptorPageName),
                    TelbeVoResource.AttrHandleParamLocalizedName,
                    TelbeVoResource.WriteLongCharacteristicDescriptorAttrHandleParamDesc));
        }

        protected virtual void AddOffsetParam()
        {
            AddCommandParameter(
                new BelmeRixAttrValueOffsetParamDesc("Offset",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.WriteLongCharacteristicDescriptorPageName),
                    TelbeVoResource.OffsetParamLocalizedName,
                    TelbeVoResource.WriteLongCharacteristicDescriptorOffsetParamDesc));
        }

        protected virtual void AddValueParam()
        {
            AddCommandParameter(
                new BelmeRixAttrValueParamDesc("Value",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.WriteLongCharacteristicDescriptorPageName),
                    TelbeVoResource.ValueParamLocalizedName,
                    TelbeVoResource.WriteLongCharacteristicDescriptorValueParamDesc));
        }
    }

    /// <summary>
    /// Command page class for Discover All Char Descriptors operation.
    /// </summary>
    class BelmeRixDiscoverAllDescriptorsPage : BelmeRixCommandPage
    {
        public BelmeRixDiscoverAllDescriptorsPage() :
            base("Discover All Characteristic Descriptors", TelbeVoResource.DiscoverAllCharacteristicDescriptorsPageName)
        {
            // Discovery over a handle range can be cancelled, as with the long read and long write
            // pages.
            SupportsCancellation = true;

            PopulatePage();
        }

        /// <summary>
        /// Start and end handles are both BelmeRixAttrHandleParamDesc. The extra true argument is
        /// passed only for the end handle.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddStartHandleParam();
            AddEndHandleParam();
        }

        /// <summary>
        /// Uses the four-argument constructor, with the same page category as the end handle.
        /// </summary>
        protected virtual void AddStartHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("Start Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.DiscoverAllCharacteristicDescriptorsPageName),
                    TelbeVoResource.StartHandleParamLocalizedName,
                    TelbeVoResource.DiscoverAllCharacteristicDescriptorsStartHandleParamDesc));
        }

        protected virtual void AddEndHandleParam()
        {
            AddCommandParameter(
                new BelmeRixAttrHandleParamDesc("End Handle",
                    String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.DiscoverAllCharacteristicDescriptorsPageName),
                    TelbeVoResource.EndHandleParamLocalizedName,
                    TelbeVoResource.DiscoverAllCharacteristicDescriptorsEndHandleParamDesc,
                    true));
        }
    }

    /// <summary>
    /// Command page class for Exchange GATT MTU Size operation.
    /// </summary>
    class BelmeRixExchangeGattMtuSizePage : BelmeRixCommandPage
    {
        /// <summary>
        /// This page builds its single parameter with the parameterless BelmeRixGattMtuSizeParamDesc
        /// constructor, so no category or description strings are supplied here.
        /// </summary>
        public BelmeRixExchangeGattMtuSizePage() :
            base("Exchange GATT MTU", TelbeVoResource.ExchangeGattMtuPageName)
        {
            PopulatePage();
        }

        /// <summary>
        /// A single parameter, and unlike the long and discovery pages, cancellation is left unset.
        /// </summary>
        protected virtual void PopulatePage()
        {
            AddGattMtuSizeParam();
        }

        protected virtual void AddGattMtuSizeParam()
        {
            AddCommandParameter(new BelmeRixGattMtuSizeParamDesc());
        }
    }
}
