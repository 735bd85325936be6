using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// The view of a configuration page without a view of its own: a property grid of its
    /// settings.
    /// </summary>
    internal class BelmeRixMasterConfigPropertyGridView : UserControl
    {
        private readonly PropertyGrid m_propertyGrid;

        public BelmeRixMasterConfigPropertyGridView()
        {
            m_propertyGrid = new PropertyGrid();
            m_propertyGrid.Dock = DockStyle.Fill;
            m_propertyGrid.ToolbarVisible = false;
            m_propertyGrid.PropertySort = PropertySort.Categorized;
            Controls.Add(m_propertyGrid);
        }

        public PropertyGrid PropertyGridControl
        {
            get { return m_propertyGrid; }
        }
    }
}
