/*
 * Describes the handle-list parameter of the reliable characteristic value writes page. Its value
 * is a cloneable list of write items. It wires in a collection editor and a type converter, both
 * built with the same ';', ':' and ',' separators, so items shown in the editor are rendered in
 * the same text format the converter uses.
 */
using System;
using System.Collections;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    class BelmeRixGattReliableCharacteristicValueWriteInfoParamDesc : BelmeRixParamDesc
    {
        /// <summary>
        /// The separator order matches the editor's constructor: list items, then raw bytes, then
        /// item parameters.
        /// </summary>
        public BelmeRixGattReliableCharacteristicValueWriteInfoParamDesc() : 
            base(typeof(BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>), ProtectedDefault, new BelmeRixGattReliableCharacteristicValueWritesInfoEditor(';', ':', ','), new BelmeRixReliableCharacteristicWriteInfoTypeConverter(';', ':', ','), null, false, "Attribute Handle List")
        {
        }

        protected override string ProtectedCategory
        {
            get
            {
                return String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.ReliableCharacteristicValueWritesPageName);
            }
        }

        protected override string ProtectedName
        {
            get
            {
                return TelbeVoResource.ReliableCharacteristicValueWritesHandleListParamLocalizedName;
            }
        }

        protected override string ProtectedDesc
        {
            get
            {
                return TelbeVoResource.ReliableCharacteristicValueWritesHandleListParamDesc;
            }
        }

        protected override ICollection ProtectedValues
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Static because the base constructor call reads it before the instance exists.
        /// </summary>
        protected static object ProtectedDefault
        {
            get
            {
                // A new list is built on every read, so changes made to one default value do not
                // carry into the next.
                BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem> value = new BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>();
                // The default holds one item built from 1, 0 and a byte list containing only 0x00.
                value.Add(new BelmeRixReliableCharacteristicWriteInfoItem(1, 0, new System.Collections.Generic.List<byte>() { 0x00 }));
                return value;
            }
        }
    }
}
