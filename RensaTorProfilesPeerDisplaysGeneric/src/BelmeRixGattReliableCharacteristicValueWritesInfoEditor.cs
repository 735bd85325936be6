/*
 * Edits a collection of reliable characteristic write items. It titles the form from a resource
 * string and hides the help button. Each item's display text comes from the editor's own
 * converter, created with the separators passed to the constructor.
 */
using System.ComponentModel.Design;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    class BelmeRixGattReliableCharacteristicValueWritesInfoEditor : GenericProfile.BelmeRixCollectionEditor<BelmeRixReliableCharacteristicWriteInfoItem>
    {
        private BelmeRixReliableCharacteristicWriteInfoTypeConverter m_converter;

        public BelmeRixGattReliableCharacteristicValueWritesInfoEditor(char listSplitChar, char rawBytesSplitChar, char paramSplitChar)
        {
            m_converter = new BelmeRixReliableCharacteristicWriteInfoTypeConverter(listSplitChar, rawBytesSplitChar, paramSplitChar);
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            // The base form is customised rather than replaced.
            CollectionEditor.CollectionForm coll = base.CreateCollectionForm();
            coll.Text = TelbeVoResource.ReliableCharacteristicValueWritesCollectionFormText;
            coll.HelpButton = false;
            return coll;
        }

        protected override string GetDisplayText(object value)
        {
            // A value of another type makes this cast throw. A null passes the cast and falls to
            // the base text.
            BelmeRixReliableCharacteristicWriteInfoItem castedValue = (BelmeRixReliableCharacteristicWriteInfoItem)value;
            if (castedValue != null)
            {
                // The converter works on whole lists, so the single item is wrapped in a
                // one-element list before conversion.
                return (string)m_converter.ConvertTo(new GenericProfile.ConfigurationProvider.BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>() { castedValue }, typeof(string));
            }
            else
            {
                return base.GetDisplayText(value);
            }
        }
    }
}
