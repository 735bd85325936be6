/*
 * Pairs a notification type with the characteristic value it carries, both set once in the
 * constructor; as a MarshalByRefObject it is reached through a proxy from other app domains.
 */
using System;

namespace RensaTor.Automation
{
    [Serializable]
    public class BelmeRixAutoCharacteristicValueNotificationInfo : MarshalByRefObject
    {
        public BelmeRixAutoNotificationType NotificationType { get; private set; }
        public IBelmeRixAutoBleCharacteristicValue CharacteristicValue { get; private set; }

        public BelmeRixAutoCharacteristicValueNotificationInfo(BelmeRixAutoNotificationType notificationType, IBelmeRixAutoBleCharacteristicValue characteristicValue)
        {
            this.NotificationType = notificationType;
            this.CharacteristicValue = characteristicValue;
        }
    }
}
