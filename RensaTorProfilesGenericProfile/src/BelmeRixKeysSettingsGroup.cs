/*
 * Builds the authentication keys group from key settings of fixed byte length. Every key goes
 * under the same category and has its own upper-case insensitive name. The constructor calls the
 * virtual PopulateSettings, which adds LTK, IRK and CSRK in that order. The EDIV and RAND adders
 * are separate overridable methods, so a subclass that overrides PopulateSettings can add them in
 * whatever order it needs.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Profiles.GenericProfile.GUI;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        ///
        ///     Generic Profile base class keys settings group for Authentication associated keys
        ///
        internal class BelmeRixKeysSettingsGroup : BelmeRixSettingsGroup
        {
            /// <summary>
            /// Keys group; only LTK, IRK and CSRK are added.
            /// </summary>
            public BelmeRixKeysSettingsGroup()
            {
                // PopulateSettings is virtual and runs inside this constructor, so an override
                // runs before the subclass constructor body sets any of its own fields.
                PopulateSettings();
            }

            ///
            ///     Populate the settings.
            ///
            protected virtual void PopulateSettings()
            {
                AddLtkSetting();
                AddIrkSetting();
                AddCsrkSetting();
            }

            ///
            ///     Add the long term key setting.
            ///
            protected virtual void AddLtkSetting()
            {
                // The last argument is the key size in bytes. The converter right-aligns shorter
                // input with leading zeros and keeps only the first bytes of longer input, so an
                // LTK entry of "01:02" is stored as 14 zero bytes followed by 01 02.
                AddSetting(new BelmeRixKeyParamDesc(
                    "LTK",
                    CyneRenResource.AuthenticationKeysCategoryName,
                    CyneRenResource.LtkParamLocalizedName,
                    CyneRenResource.LtkParamDesc,
                    16));
            }

            ///
            ///     Add the encrypted diversifier setting.
            ///
            protected virtual void AddEdivSetting()
            {
                // EDIV is only 2 bytes, so an entry of "0A:0B:0C" keeps just 0A 0B.
                AddSetting(new BelmeRixKeyParamDesc(
                    "EDIV",
                    CyneRenResource.AuthenticationKeysCategoryName,
                    CyneRenResource.EdivParamName,
                    CyneRenResource.EdivParamDesc,
                    2));
            }

            ///
            ///     Add the random number setting.
            ///
            protected virtual void AddRandSetting()
            {
                // RAND is 8 bytes, so "01" is stored as seven zero bytes followed by 01.
                AddSetting(new BelmeRixKeyParamDesc(
                    "RAND",
                    CyneRenResource.AuthenticationKeysCategoryName,
                    CyneRenResource.RandParamName,
                    CyneRenResource.RandParamDesc,
                    8));
            }

            ///
            ///     Add the identity resolving key setting.
            ///
            protected virtual void AddIrkSetting()
            {
                // IRK uses the same 16-byte size as LTK.
                AddSetting(new BelmeRixKeyParamDesc(
                    "IRK",
                    CyneRenResource.AuthenticationKeysCategoryName,
                    CyneRenResource.IrkParamLocalizedName,
                    CyneRenResource.IrkParamDesc,
                    16));
            }

            ///
            ///     Add the connection signature key setting
            protected virtual void AddCsrkSetting()
            {
                // CSRK is also 16 bytes and is the last key PopulateSettings adds.
                AddSetting(new BelmeRixKeyParamDesc(
                    "CSRK",
                    CyneRenResource.AuthenticationKeysCategoryName,
                    CyneRenResource.CsrkParamLocalizedName,
                    CyneRenResource.CsrkParamDesc,
                    16));
            }

        }
    }
}
