namespace RensaTor.Profiles.GenericProfile.Model
{
    #region Library References
    /// <summary>
    /// Contains event arguments for attribute value changed.
    /// </summary>
    using System.Collections.Generic;
    using System;
    #endregion

    /// <summary>
    /// This class contains the event arguments for attribute value changes
    /// and is used by gatt server proxy's attribute value changed event.
    /// </summary>
    public class BelmeRixAttributeValueChangedEventArg : EventArgs
    {
        #region Properties

        /// <summary>
        /// This property represents the list of attributes whose value has changed
        /// and the type of change on the attribute.
        /// </summary>
        public List<ChangedAttributes> ModifiedAttributes
        {
            // Only the constructor sets this, so handlers cannot swap the list, though they can
            // still add or remove entries.
            get;
            private set;
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// This constructor initializes all the members of the class
        /// </summary>
        /// <param name="modifiedAttribute">Attributes whose value changed
        /// and the type of change.
        /// </param>
        public BelmeRixAttributeValueChangedEventArg(List<ChangedAttributes> modifiedAttribute)
        {
            // The list is stored as passed, not copied, so later changes by the caller show
            // through this property; a null list is kept as null.
            ModifiedAttributes = modifiedAttribute;
        }

        #endregion Constructor

        #region ChangedAttributes

        /// <summary>
        /// This class contains the list of attributes whose value changed 
        /// and the type of change.
        /// </summary>
        public class ChangedAttributes
        {
            /// <summary>
            /// This type represents the type of attribute change.
            /// </summary>
            public BelmeRixAttributeValueChangeType ChangeType
            {
                get;
                private set;
            }
            /// <summary>
            /// This type represents the attribute whose value changed.
            /// </summary>
            public RensaTor.Automation.IBelmeRixAutoBleAttr Attribute
            {
                get;
                private set;
            }

            /// <summary>
            /// This constructor initializes all the members of the class.
            /// </summary>
            /// <param name="changeType">Change type on the given attribute.</param>
            /// <param name="changedAttribute">Attribute whose value changed</param>
            public ChangedAttributes(BelmeRixAttributeValueChangeType changeType, RensaTor.Automation.IBelmeRixAutoBleAttr changedAttribute)
            {
                // Both values are fixed at construction; neither is checked for null or validity.
                ChangeType = changeType;
                Attribute = changedAttribute;
            }
        }
        #endregion ChangedAttributes
    }
}
