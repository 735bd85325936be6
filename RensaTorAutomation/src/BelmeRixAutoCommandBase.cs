/*
 * Four command objects for reading and writing characteristic descriptors, in short and long
 * forms. Each stores a descriptor handle and, where the command needs them, an offset and value
 * bytes. Every constructor passes its enum member's name, produced by ToString, to
 * BelmeRixAutoCommandBase, so that text is what identifies the command. The overloads that take a
 * descriptor only read its Handle and then chain to the handle overload.
 */
using System;

namespace RensaTor.Automation
{
    public class BelmeRixAutoReadCharacteristicDescriptorInfo : BelmeRixAutoCommandBase
    {
        public UInt16 DescriptorHandle { get; private set; }

        /// <summary>
        /// Reads descriptor.Handle before chaining, so a null descriptor throws
        /// NullReferenceException here.
        /// </summary>
        public BelmeRixAutoReadCharacteristicDescriptorInfo(IBelmeRixAutoBleCharacteristicDescriptor descriptor)
            : this(descriptor.Handle) { }

        public BelmeRixAutoReadCharacteristicDescriptorInfo(UInt16 descriptorHandle)
            : base(BelmeRixAutoGattClientCommand.READ_CHARACTERISITC_DESCRIPTOR.ToString())
        {
            this.DescriptorHandle = descriptorHandle;
        }
    }

    public class BelmeRixAutoReadLongCharacteristicDescriptorInfo : BelmeRixAutoCommandBase
    {
        public UInt16 DescriptorHandle { get; private set; }

        public UInt16 Offset { get; private set; }

        public BelmeRixAutoReadLongCharacteristicDescriptorInfo(IBelmeRixAutoBleCharacteristicDescriptor descriptor, UInt16 offset)
            : this(descriptor.Handle, offset) { }

        /// <summary>
        /// Stores both values exactly as given; nothing here ties Offset to any value length.
        /// </summary>
        public BelmeRixAutoReadLongCharacteristicDescriptorInfo(UInt16 descriptorHandle, UInt16 offset)
            : base(BelmeRixAutoGattClientCommand.READ_LONG_CHARACTERISTIC_DESCRIPTOR.ToString())
        {
            this.DescriptorHandle = descriptorHandle;
            this.Offset = offset;
        }
    }

    public class BelmeRixAutoWriteCharacteristicDescriptorInfo : BelmeRixAutoCommandBase
    {
        public UInt16 DescriptorHandle { get; private set; }
        public byte[] Value { get; private set; }

        public BelmeRixAutoWriteCharacteristicDescriptorInfo(IBelmeRixAutoBleCharacteristicDescriptor descriptor, params byte[] value)
            : this(descriptor.Handle, value) { }

        /// <summary>
        /// Because of params, callers can list bytes inline: handle 0x0010 with bytes 0x01, 0x00
        /// gives Value {0x01, 0x00}. Passing no bytes gives an empty array, while an explicit null
        /// stays null.
        /// </summary>
        public BelmeRixAutoWriteCharacteristicDescriptorInfo(UInt16 descriptorHandle, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.WRITE_CHARACTERISTIC_DESCRIPTOR.ToString())
        {
            this.DescriptorHandle = descriptorHandle;
            // The array is stored by reference, so any later change the caller makes to it shows
            // through Value.
            this.Value = value;
        }
    }

    public class BelmeRixAutoWriteLongCharacteristicDescriptorInfo : BelmeRixAutoCommandBase
    {
        public UInt16 DescriptorHandle { get; private set; }

        public UInt16 Offset { get; private set; }

        public byte[] Value { get; private set; }

        public BelmeRixAutoWriteLongCharacteristicDescriptorInfo(IBelmeRixAutoBleCharacteristicDescriptor descriptor, UInt16 offset, params byte[] value)
            : this(descriptor.Handle, offset, value) { }


        /// <summary>
        /// Same as the short write plus Offset, and the value array is likewise kept by reference
        /// rather than copied.
        /// </summary>
        public BelmeRixAutoWriteLongCharacteristicDescriptorInfo(UInt16 descriptorHandle, UInt16 offset, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.WRITE_LONG_CHARACTERISTIC_DESCRIPTOR.ToString())
        {
            this.DescriptorHandle = descriptorHandle;
            this.Offset = offset;
            this.Value = value;
        }
    }
}
