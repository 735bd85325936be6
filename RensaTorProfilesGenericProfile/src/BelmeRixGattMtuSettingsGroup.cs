/*
 * Builds the GATT MTU settings group. The constructor adds three settings: the exchange flag, the
 * MTU size and the negotiated MTU size. It then wires a handler so the MTU size is editable only
 * while the exchange flag is true. The page is kept so the handler can refresh the property grid
 * after changing read-only state.
 */
using System.Diagnostics.CodeAnalysis;

using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile
{
    namespace ConfigurationProvider
    {
        internal class BelmeRixGattMtuSettingsGroup : BelmeRixSettingsGroup
        {
            protected BelmeRixParamDesc m_exchangeGattMtuSizeSetting;
            protected BelmeRixParamDesc m_gattMtuSizeSetting;
            protected BelmeRixConfigPage m_page;

            public BelmeRixGattMtuSettingsGroup(BelmeRixConfigPage page)
            {
                m_page = page;
                PopulateSettings();
                // This must follow PopulateSettings, because the handler attaches to
                // m_exchangeGattMtuSizeSetting, which stays null until
                // AddExchangeGattMtuSizeSetting runs.
                SetupSettingsEventHandlers();
            }

            protected virtual void PopulateSettings()
            {
                AddExchangeGattMtuSizeSetting();
                AddGattMtuSizeSetting();
                AddNegotiatedGattMtuSizeSetting();
            }

            protected virtual void AddExchangeGattMtuSizeSetting()
            {
                m_exchangeGattMtuSizeSetting = new BelmeRixExchangeGattMtuSizeParamDesc();
                AddSetting(m_exchangeGattMtuSizeSetting);
            }

            protected virtual void AddGattMtuSizeSetting()
            {
                m_gattMtuSizeSetting = new BelmeRixGattMtuSizeParamDesc();
                AddSetting(m_gattMtuSizeSetting);
            }

            protected virtual void AddNegotiatedGattMtuSizeSetting()
            {
                AddSetting(new BelmeRixNegotiatedGattMtuSizeParamDesc());
            }

            protected virtual void SetupSettingsEventHandlers()
            {
                SetupExchangeGattMtuEventHandlers();
            }

            protected virtual void SetupExchangeGattMtuEventHandlers()
            {
                m_exchangeGattMtuSizeSetting.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
                {
                    bool exchange = (bool)newValue;

                    // For example, clearing the exchange flag gives newValue false, which makes
                    // the size read-only, and setting it again makes the size editable. This runs
                    // only on changes.
                    m_gattMtuSizeSetting.SetReadOnly(!exchange);
                    // The refresh is needed so the grid redraws the size row with its new
                    // read-only state.
                    m_page.RefreshPropertyGrid();
                };
            }
        }
    }
}
