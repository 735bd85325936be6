/*
 * Holds one advertising-data entry as three display strings (description, value and index) fixed
 * at construction; the index is kept as text, not a number, and the debugger shows all three.
 */
using System;
using System.Diagnostics;

namespace RensaTor.Automation
{
    [Serializable]
    [DebuggerDisplay("{Description}, {Value}, {Index}")]
    public class BelmeRixAutoFormattedAdvDataItem : MarshalByRefObject
    {
        public string Description { get; private set; }
        public string Value { get; private set; }
        public string Index { get; private set; }
        public BelmeRixAutoFormattedAdvDataItem(string description, string value, string index)
        {
            this.Description = description;
            this.Value = value;
            this.Index = index;
        }
    }
}
