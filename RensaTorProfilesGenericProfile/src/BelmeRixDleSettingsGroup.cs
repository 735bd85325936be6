/*
 * Fills the DLE settings group with six ushort settings, each seeded from the profile's
 * MasterGapSettings.DleSettings: an editable suggested Tx octet count with its read-only Tx time,
 * and read-only supported maximum Tx and Rx octet and time values. When the suggested octet value
 * changes, the group asks MasterGapSettings to convert it to a time. The completion handler writes
 * that time into the suggested time setting and queues a property-grid refresh through
 * MelreLinUtils.SafeUpdateUIAsync. The handler is subscribed once per request and removes itself
 * on the first completion it receives.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common;

using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixDleSettingsGroup : BelmeRixSettingsGroup
        {
            private CyneRen4Dot2 m_profile;
            private BelmeRixConfigPage m_page;
            /// <summary>
            /// These two settings are kept as fields because the change handler listens on the
            /// octet setting and the completion handler writes the time setting.
            /// </summary>
            private BelmeRixDleSettingInOctetParamDesc m_suggestedMaxTxOctetSetting;
            private BelmeRixDleSettingInTimeParamDesc m_suggestedMaxTxTimeSetting;

            /// <summary>
            /// This reads through the profile on every access, so it always returns the gap
            /// settings object the profile currently holds.
            /// </summary>
            private BelmeRixMasterGapSettings MasterGapSettings
            {
                get
                {
                    return m_profile.MasterGapSettings;
                }
            }

            public BelmeRixDleSettingsGroup(BelmeRixConfigPage page, CyneRen4Dot2 profile)
            {
                m_page = page;
                m_profile = profile;
                PopulateSettings();
            }

            protected virtual void PopulateSettings()
            {
                AddSuggestedTxSettings();
                AddMaxSupportedTxSettings();
                AddMaxSupportedRxSettings();
                // This must run last, because the handler setup dereferences
                // m_suggestedMaxTxOctetSetting, which AddSuggestedTxSettings creates. An override
                // of that method has to keep assigning the field.
                SetupSettingsEventHandlers();
            }

            protected virtual void AddSuggestedTxSettings()
            {
                // Passing false keeps the suggested octet count editable and attaches the range
                // validator. The matching time setting is always read-only and changes only
                // through the conversion.
                m_suggestedMaxTxOctetSetting = new BelmeRixDleSettingInOctetParamDesc(
                    "Suggested Max Tx Octet",
                    CyneRenResource.DleSuggestedTxOctetParamName,
                    CyneRenResource.DleSuggestedTxOctetParamDesc,
                    MasterGapSettings.DleSettings.SuggestedMaxTxOctet,
                    false
                );
                AddSetting(m_suggestedMaxTxOctetSetting);
                m_suggestedMaxTxTimeSetting = new BelmeRixDleSettingInTimeParamDesc(
                    "Suggested Max Tx Time",
                    CyneRenResource.DleSuggestedTxTimeParamName,
                    CyneRenResource.DleSuggestedTxTimeParamDesc,
                    MasterGapSettings.DleSettings.SuggestedMaxTxTime
                );
                AddSetting(m_suggestedMaxTxTimeSetting);
            }

            protected virtual void AddMaxSupportedTxSettings()
            {
                // Supported maximum values pass true, so they are read-only and carry no
                // validator.
                AddSetting(new BelmeRixDleSettingInOctetParamDesc(
                    "Supported Max Tx Octet",
                    CyneRenResource.DleMaxSupportedTxOctetParamName,
                    CyneRenResource.DleMaxSupportedTxOctetParamDesc,
                    MasterGapSettings.DleSettings.SupportedMaxTxOctet,
                    true
                ));
                AddSetting(new BelmeRixDleSettingInTimeParamDesc(
                    "Supported Max Tx Time",
                    CyneRenResource.DleMaxSupportedTxTimeParamName,
                    CyneRenResource.DleMaxSupportedTxTimeParamDesc,
                    MasterGapSettings.DleSettings.SupportedMaxTxTime
                ));
            }

            protected virtual void AddMaxSupportedRxSettings()
            {
                AddSetting(new BelmeRixDleSettingInOctetParamDesc(
                    "Supported Max Rx Octet",
                    CyneRenResource.DleMaxSupportedRxOctetParamName,
                    CyneRenResource.DleMaxSupportedRxOctetParamDesc,
                    MasterGapSettings.DleSettings.SupportedMaxRxOctet,
                    true
                ));
                AddSetting(new BelmeRixDleSettingInTimeParamDesc(
                    "Supported Max Rx Time",
                    CyneRenResource.DleMaxSupportedRxTimeParamName,
                    CyneRenResource.DleMaxSupportedRxTimeParamDesc,
                    MasterGapSettings.DleSettings.SupportedMaxRxTime
                ));
            }

            protected virtual void SetupSettingsEventHandlers()
            {
                SetupSuggestMaxTxOctetSettingEventHandler();
            }

            private void SetupSuggestMaxTxOctetSettingEventHandler()
            {
                m_suggestedMaxTxOctetSetting.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
                {
                    // The unboxing cast requires a boxed ushort, which matches the value type that
                    // BelmeRixDleSettingInOctetParamDesc declares.
                    ushort newOctetValue = (ushort)newValue;

                    // The handler is subscribed before the conversion starts, so the completion is
                    // seen even if it is raised before ConvertOctetToTime returns. Each value
                    // change adds one subscription.
                    m_profile.MasterGapSettings.OctetToTimeConversionCompleted += this.MasterGapSettings_OctetToTimeConversionCompleted;
                    // The request carries a byte of 0 and the new octet count as a word. The false
                    // flag is passed to ConvertOctetToTime unchanged.
                    m_profile.MasterGapSettings.ConvertOctetToTime(new BelmeRixCmdConvertOctetToTime(new BelmeRixByte(0), new BelmeRixWord(newOctetValue)), false);
                };
            }

            private void MasterGapSettings_OctetToTimeConversionCompleted(object sender, BelmeRixConvertOctetToTimeEventArg e)
            {
                RensaTor.Common.Compatibility.Net20.Action update = null;
                // The handler unsubscribes first, so each conversion request updates the time
                // setting at most once, even when e is null.
                m_profile.MasterGapSettings.OctetToTimeConversionCompleted -= this.MasterGapSettings_OctetToTimeConversionCompleted;

                // A null event argument leaves both the time value and the grid unchanged.
                if (e != null)
                {
                    // This sets the read-only time value from code. The grid shows it only after
                    // the refresh below.
                    m_suggestedMaxTxTimeSetting.SetValue(this, e.Time);
                    if (update == null)
                    {
                        update = delegate
                        {
                            m_page.RefreshPropertyGrid();
                        };
                    }
                    // Only the grid refresh is deferred through the UI helper. The new value is
                    // already stored by SetValue above.
                    MelreLinUtils.SafeUpdateUIAsync(update);
                }
            }
        }
    }
}
