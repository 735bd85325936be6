/*
 * Drop-down editor for a numeric property that is stored in raw units but shown in display units,
 * where display = raw × multiplier. EditValue builds a NumericUpDown with a unit label beside it.
 * The control is bounded by the range limits times the multiplier and steps by one raw unit. It is
 * shown in the property grid's drop-down, and the chosen value is then turned back into a whole
 * raw count of the property's original type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Drop-down editor for a count held in raw units (for example 1.25 ms slots): it shows the
    /// value in the displayed unit, stepping by one raw unit between the range limits.
    /// </summary>
    public class BelmeRixParamRangeUITypeEditor : UITypeEditor
    {
        private readonly double m_rangeMin;
        private readonly double m_rangeMax;
        private readonly double m_multiplier;
        private readonly string m_unit;
        private readonly int m_decimalPlaces;

        /// <summary>
        /// The range limits are in raw units. The number of decimal places defaults to zero.
        /// </summary>
        public BelmeRixParamRangeUITypeEditor(double rangeMin, double rangeMax, double multiplier, string unit)
            : this(rangeMin, rangeMax, multiplier, unit, 0)
        {
        }

        public BelmeRixParamRangeUITypeEditor(double rangeMin, double rangeMax, double multiplier, string unit, int decimalPlaces)
        {
            m_rangeMin = rangeMin;
            m_rangeMax = rangeMax;
            m_multiplier = multiplier;
            m_unit = unit;
            m_decimalPlaces = decimalPlaces;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without the editor service (outside a property grid), or when there is no value, the
            // value is returned unchanged.
            if (svc == null || value == null)
            {
                return value;
            }

            NumericUpDown editor = new NumericUpDown();
            editor.DecimalPlaces = m_decimalPlaces;
            editor.Minimum = (decimal)(m_rangeMin * m_multiplier);
            editor.Maximum = (decimal)(m_rangeMax * m_multiplier);
            editor.Increment = (decimal)m_multiplier;
            // The raw value is scaled and clamped, because setting Value outside Minimum..Maximum
            // would throw. For example, raw 6 with multiplier 1.25 shows 7.5.
            editor.Value = Math.Max(editor.Minimum, Math.Min(editor.Maximum, (decimal)(Convert.ToDouble(value) * m_multiplier)));
            Label unitLabel = new Label();
            unitLabel.Text = m_unit;
            unitLabel.AutoSize = true;
            unitLabel.Dock = DockStyle.Right;
            editor.Dock = DockStyle.Fill;
            Panel panel = new Panel();
            panel.Height = editor.PreferredHeight;
            panel.Controls.Add(editor);
            panel.Controls.Add(unitLabel);

            // Blocks until the drop-down closes.
            svc.DropDownControl(panel);

            // Divides back and rounds to a whole raw unit: 7.5 / 1.25 = 6. ChangeType then returns
            // it as the property's own type, such as ushort.
            double raw = Math.Round((double)editor.Value / m_multiplier);
            return Convert.ChangeType(raw, value.GetType());
        }
    }
}
