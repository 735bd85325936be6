namespace RensaTor.Common.Hardware
{
    using RensaTor.Common.Datatypes;

    /// <summary>
    /// Class that defines the Read Multiple Characteristic Values command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE09")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReadMultipleCharacteristicValues : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandleCount;
        private System.Collections.Generic.List<BelmeRixReadMultipleCharacteristicValuesInfo> m_attributeHandles;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadMultipleCharacteristicValues"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandleCount">[2 bytes] - .</param>
        /// <param name="attributeHandles">.</param>
        public BelmeRixCmdReadMultipleCharacteristicValues(BelmeRixWord connectionHandle, BelmeRixWord attributeHandleCount, System.Collections.Generic.List<BelmeRixReadMultipleCharacteristicValuesInfo> attributeHandles) :
            base("CMD_READ_MULTIPLE_CHARACTERISTIC_VALUES", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandleCount = attributeHandleCount;
            this.m_attributeHandles = attributeHandles;
        } // BelmeRixCmdReadMultipleCharacteristicValues Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadMultipleCharacteristicValues"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdReadMultipleCharacteristicValues() :
            base("CMD_READ_MULTIPLE_CHARACTERISTIC_VALUES", "GATT")
        {
        } // BelmeRixCmdReadMultipleCharacteristicValues Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle count.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle count.
        /// </value>
        public BelmeRixWord AttributeHandleCount
        {
            get { return this.m_attributeHandleCount; }
        }

        /// <summary>
        /// Gets the attribute handles.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handles.
        /// </value>
        public System.Collections.Generic.IEnumerable<BelmeRixReadMultipleCharacteristicValuesInfo> AttributeHandles
        {
            get { return this.m_attributeHandles; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadMultipleCharacteristicValues obj)
        {
            // Every early "return ret" below still runs the finally block, so a failed field
            // always leaves obj null rather than partly filled.
            bool ret = false;
            BelmeRixReadMultipleCharacteristicValuesInfo tmpAttributeHandles;
            obj = null;

            try
            {
                try
                {
                    // Built through the private constructor so the fields can be filled straight
                    // from the stream in wire order.
                    obj = new BelmeRixCmdReadMultipleCharacteristicValues();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle Count] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandleCount);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handles] value from data stream
                    obj.m_attributeHandles = new System.Collections.Generic.List<BelmeRixReadMultipleCharacteristicValuesInfo>();
                    // When the data runs out, the subunit Create returns false with a null object,
                    // and that ends the loop. A trailing partial handle is dropped, not added.
                    while (true)
                    {
                        ret = BelmeRixReadMultipleCharacteristicValuesInfo.Create(data, ref index, out tmpAttributeHandles);
                        if (tmpAttributeHandles != null)
                        {
                            if (ret)
                                obj.m_attributeHandles.Add(tmpAttributeHandles);
                        }
                        // The loop stops on the first failed subunit. Any later bytes are not
                        // examined.
                        if ((tmpAttributeHandles == null) || !ret)
                            break;
                    }

                    // Reaching here counts as success even when no handle was read, which gives an
                    // empty list. Running out of data is the normal way the list ends.
                    ret = true;
                }
                catch (System.Exception)
                {
                    // Any exception from the field parsers, such as reading past the end of data,
                    // turns into a false result instead of propagating.
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle Count] | [Attribute Handles]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Each field is appended in wire order. ArrayResizeAndCopy grows the buffer and
            // advances currentIndex past what it copied.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle Count]
            this.m_attributeHandleCount.GetBytes(out src);
            // The count field is written as stored and the list is written in full after it, so
            // callers keep the two in agreement. Example: a count of 2 with two handles gives 2 +
            // 2 + 2 * 2 = 8 bytes.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handles]
            for (int i = 0; i < this.m_attributeHandles.Count; i++)
            {
                this.m_attributeHandles[i].GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
            }
        } // GetBytes Method

#region Inner Class BelmeRixReadMultipleCharacteristicValuesInfo
        /// <summary>
        /// Class that defines the BelmeRixReadMultipleCharacteristicValuesInfo command subunit.
        /// </summary>
        /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
        public class BelmeRixReadMultipleCharacteristicValuesInfo : BelmeRixProtocolCmdBase
        {
#region Private Class Members Declaration
            private BelmeRixWord m_attributeHandle;
#endregion

#region Public Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="BelmeRixReadMultipleCharacteristicValuesInfo"/> class.
            /// Command subunit constructor.
            /// </summary>
            /// <param name="attributeHandle">[2 bytes] - Characteristic Value Handle.</param>
            public BelmeRixReadMultipleCharacteristicValuesInfo(BelmeRixWord attributeHandle)
            {
                this.m_attributeHandle = attributeHandle;
            } // BelmeRixReadMultipleCharacteristicValuesInfo Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="BelmeRixReadMultipleCharacteristicValuesInfo"/> class.
            /// Command subunit constructor, private so user can't construct empty command subunit.
            /// </summary>
            private BelmeRixReadMultipleCharacteristicValuesInfo()
            {
            } // BelmeRixReadMultipleCharacteristicValuesInfo Constructor
#endregion

#region Public Properties Declaration
            /// <summary>
            /// Gets the attribute handle.
            /// Command subunit Property.
            /// </summary>
            /// <value>
            /// The attribute handle.
            /// </value>
            public BelmeRixWord AttributeHandle
            {
                get { return this.m_attributeHandle; }
            }
#endregion

#region Public Methods
            /// <summary>
			/// Generate command object from data stream.
			/// </summary>
			/// <param name="data">Data stream.</param>
			/// <param name="index">Pass out the index, to contiue the Create process.</param>
			/// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
			/// <returns>Process result.</returns>
            public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo obj)
            {
                // Same pattern as the outer Create: the finally block nulls obj on every failure
                // path, so the outer loop can use null as its stop signal.
                bool ret = false;
                obj = null;

                try
                {
                    try
                    {
                        obj = new BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo();

                        // Create [Attribute Handle] value from data stream
                        ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                        if (!ret)
                            return ret;

                        ret = true;
                    }
                    catch (System.Exception)
                    {
                        ret = false;
                    }
                }
                finally
                {
                    if (!ret)
                    {
                        obj = null;
                    }
                }

                return ret;
            } // Create Method

			/// <summary>
			/// Generate data stream from source.
			/// <b>[Attribute Handle]</b>
			/// Command subunit Method.
			/// </summary>
			/// <param name="bytes">The bytes.</param>
            public override void GetBytes(out byte[] bytes)
            {
                int currentIndex = 0;
                bytes = new byte[0];
                byte[] src = null;

				// [Attribute Handle]
                this.m_attributeHandle.GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
            } // GetBytes Method
#endregion
        } // Class BelmeRixReadMultipleCharacteristicValuesInfo
#endregion
#endregion
    } // Class BelmeRixCmdReadMultipleCharacteristicValues

    /// <summary>
    /// Class that defines the Write Without Response command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0A")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdWriteCharacteristicValueWithoutResponse : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        /// <summary>
        /// The field order here is the wire order used by both Create and GetBytes. Reordering
        /// these would not change the frame, but reordering the steps in either method would.
        /// </summary>
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixData<ushort> m_value;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicValueWithoutResponse"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes] - Characteristic Value Handle.</param>
        /// <param name="value">[variant] - Attribute Value of the Attribute specified by Value Handle.</param>
        public BelmeRixCmdWriteCharacteristicValueWithoutResponse(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixData<ushort> value) :
            base("CMD_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
            this.m_value = value;
        } // BelmeRixCmdWriteCharacteristicValueWithoutResponse Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicValueWithoutResponse"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdWriteCharacteristicValueWithoutResponse() :
            base("CMD_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE", "GATT")
        {
        } // BelmeRixCmdWriteCharacteristicValueWithoutResponse Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }

        /// <summary>
        /// Gets the value.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public BelmeRixData<ushort> Value
        {
            get { return this.m_value; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdWriteCharacteristicValueWithoutResponse obj)
        {
            // Early returns still pass through the finally block, which nulls obj on failure.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdWriteCharacteristicValueWithoutResponse();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    // Create [Value] value from data stream
                    ret = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle] | [Value]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Frame layout: connection handle, then attribute handle, then the value bytes
            // produced by BelmeRixData<ushort>.GetBytes.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Value]
            this.m_value.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdWriteCharacteristicValueWithoutResponse

    /// <summary>
    /// Class that defines the Write Characteristic Value Request command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0B")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdWriteCharacteristicValue : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixData<ushort> m_value;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicValue"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes] - Attribute Handle.</param>
        /// <param name="value">[variant] - Attribute Value to be written starting from Offset.</param>
        public BelmeRixCmdWriteCharacteristicValue(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixData<ushort> value) :
            base("CMD_WRITE_CHARACTERISTIC_VALUE", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
            this.m_value = value;
        } // BelmeRixCmdWriteCharacteristicValue Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicValue"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdWriteCharacteristicValue() :
            base("CMD_WRITE_CHARACTERISTIC_VALUE", "GATT")
        {
        } // BelmeRixCmdWriteCharacteristicValue Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }

        /// <summary>
        /// Gets the value.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public BelmeRixData<ushort> Value
        {
            get { return this.m_value; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdWriteCharacteristicValue obj)
        {
            // Same parse shape as the write-without-response command. Only the command code and
            // name differ, and the frames are identical.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdWriteCharacteristicValue();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    // Create [Value] value from data stream
                    ret = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle] | [Value]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Layout: connection handle, then attribute handle, then value. It matches the Create
            // order field for field.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Value]
            this.m_value.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdWriteCharacteristicValue
    /// <summary>
    /// Class that defines the Write Long Characteristic Value command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0C")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdWriteLongCharacteristicValue : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixWord m_offset;
        private BelmeRixData<ushort> m_value;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteLongCharacteristicValue"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes].</param>
        /// <param name="offset">[2 bytes].</param>
        /// <param name="value">[variant] - Attribute Value to be written starting from Offset.</param>
        public BelmeRixCmdWriteLongCharacteristicValue(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixWord offset, BelmeRixData<ushort> value) :
            base("CMD_WRITE_LONG_CHARACTERISTIC_VALUE", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
            this.m_offset = offset;
            this.m_value = value;
        } // BelmeRixCmdWriteLongCharacteristicValue Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteLongCharacteristicValue"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdWriteLongCharacteristicValue() :
            base("CMD_WRITE_LONG_CHARACTERISTIC_VALUE", "GATT")
        {
        } // BelmeRixCmdWriteLongCharacteristicValue Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }

        /// <summary>
        /// Gets the offset.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public BelmeRixWord Offset
        {
            get { return this.m_offset; }
        }

        /// <summary>
        /// Gets the value.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public BelmeRixData<ushort> Value
        {
            get { return this.m_value; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdWriteLongCharacteristicValue obj)
        {
            // Four fields are parsed in order. Offset sits between the attribute handle and the
            // value, so any change to the order must be made in GetBytes as well.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdWriteLongCharacteristicValue();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    // Create [Offset] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_offset);
                    if (!ret)
                        return ret;

                    // Create [Value] value from data stream
                    ret = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle] | [Offset] | [Value]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Layout: connection handle, then attribute handle, then offset, then value. With a
            // 3-byte value this is 2 + 2 + 2 + value bytes.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Offset]
            this.m_offset.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Value]
            this.m_value.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdWriteLongCharacteristicValue

    /// <summary>
    /// Class that defines the Reliable Characteristic Value Writes command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0D")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReliableCharacteristicValueWrites : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_reliableValueWritesCount;
        private System.Collections.Generic.List<BelmeRixReliableCharacteristicValueWritesInfo> m_reliableValueWrites;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReliableCharacteristicValueWrites"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="reliableValueWritesCount">[2 bytes] - .</param>
        /// <param name="reliableValueWrites">.</param>
        public BelmeRixCmdReliableCharacteristicValueWrites(BelmeRixWord connectionHandle, BelmeRixWord reliableValueWritesCount, System.Collections.Generic.List<BelmeRixReliableCharacteristicValueWritesInfo> reliableValueWrites) :
            base("CMD_RELIABLE_CHARACTERISTIC_VALUE_WRITES", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_reliableValueWritesCount = reliableValueWritesCount;
            this.m_reliableValueWrites = reliableValueWrites;
        } // BelmeRixCmdReliableCharacteristicValueWrites Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReliableCharacteristicValueWrites"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdReliableCharacteristicValueWrites() :
            base("CMD_RELIABLE_CHARACTERISTIC_VALUE_WRITES", "GATT")
        {
        } // BelmeRixCmdReliableCharacteristicValueWrites Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the reliable value writes count.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The reliable value writes count.
        /// </value>
        public BelmeRixWord ReliableValueWritesCount
        {
            get { return this.m_reliableValueWritesCount; }
        }

        /// <summary>
        /// Gets the reliable value writes.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The reliable value writes.
        /// </value>
        public System.Collections.Generic.IEnumerable<BelmeRixReliableCharacteristicValueWritesInfo> ReliableValueWrites
        {
            get { return this.m_reliableValueWrites; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReliableCharacteristicValueWrites obj)
        {
            // Early returns pass through the finally block, so obj is null whenever the result is
            // false.
            bool ret = false;
            BelmeRixReliableCharacteristicValueWritesInfo tmpReliableValueWrites;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdReliableCharacteristicValueWrites();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Reliable Value Writes Count] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_reliableValueWritesCount);
                    if (!ret)
                        return ret;

                    // Create [Reliable Value Writes] value from data stream
                    obj.m_reliableValueWrites = new System.Collections.Generic.List<BelmeRixReliableCharacteristicValueWritesInfo>();
                    while (true)
                    {
                        ret = BelmeRixReliableCharacteristicValueWritesInfo.Create(data, ref index, out tmpReliableValueWrites);
                        // Only a successfully parsed item is added. A truncated last item yields
                        // null and ends the loop.
                        if (tmpReliableValueWrites != null)
                        {
                            if (ret)
                                obj.m_reliableValueWrites.Add(tmpReliableValueWrites);
                        }
                        if ((tmpReliableValueWrites == null) || !ret)
                            break;
                    }

                    // The result is success even if no item was read or a partial trailing item
                    // was discarded.
                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Reliable Value Writes Count] | [Reliable Value Writes]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Frame layout: connection handle, then count, then each item's handle, offset and
            // value, concatenated with no separators.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Reliable Value Writes Count]
            this.m_reliableValueWritesCount.GetBytes(out src);
            // The count is written as stored, so it should match the number of items that follow.
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Reliable Value Writes]
            for (int i = 0; i < this.m_reliableValueWrites.Count; i++)
            {
                this.m_reliableValueWrites[i].GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
            }
        } // GetBytes Method

#region Inner Class BelmeRixReliableCharacteristicValueWritesInfo
        /// <summary>
        /// Class that defines the BelmeRixReliableCharacteristicValueWritesInfo command subunit.
        /// </summary>
        /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
        public class BelmeRixReliableCharacteristicValueWritesInfo : BelmeRixProtocolCmdBase
        {
#region Private Class Members Declaration
            private BelmeRixWord m_attributeHandle;
            private BelmeRixWord m_offset;
            private BelmeRixData<ushort> m_value;
#endregion

#region Public Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="BelmeRixReliableCharacteristicValueWritesInfo"/> class.
            /// Command subunit constructor.
            /// </summary>
            /// <param name="attributeHandle">[2 bytes] - Attribute Handle.</param>
            /// <param name="offset">[2 bytes] - Attribute Value offset.</param>
            /// <param name="value">[variant] - Attribute Value to be written starting from Offset.</param>
            public BelmeRixReliableCharacteristicValueWritesInfo(BelmeRixWord attributeHandle, BelmeRixWord offset, BelmeRixData<ushort> value)
            {
                this.m_attributeHandle = attributeHandle;
                this.m_offset = offset;
                this.m_value = value;
            } // BelmeRixReliableCharacteristicValueWritesInfo Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="BelmeRixReliableCharacteristicValueWritesInfo"/> class.
            /// Command subunit constructor, private so user can't construct empty command subunit.
            /// </summary>
            private BelmeRixReliableCharacteristicValueWritesInfo()
            {
            } // BelmeRixReliableCharacteristicValueWritesInfo Constructor
#endregion

#region Public Properties Declaration
            /// <summary>
            /// Gets the attribute handle.
            /// Command subunit Property.
            /// </summary>
            /// <value>
            /// The attribute handle.
            /// </value>
            public BelmeRixWord AttributeHandle
            {
                get { return this.m_attributeHandle; }
            }

            /// <summary>
            /// Gets the offset.
            /// Command subunit Property.
            /// </summary>
            /// <value>
            /// The offset.
            /// </value>
            public BelmeRixWord Offset
            {
                get { return this.m_offset; }
            }

            /// <summary>
            /// Gets the value.
            /// Command subunit Property.
            /// </summary>
            /// <value>
            /// The value.
            /// </value>
            public BelmeRixData<ushort> Value
            {
                get { return this.m_value; }
            }
#endregion

#region Public Methods
            /// <summary>
			/// Generate command object from data stream.
			/// </summary>
			/// <param name="data">Data stream.</param>
			/// <param name="index">Pass out the index, to contiue the Create process.</param>
			/// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
			/// <returns>Process result.</returns>
            public static bool Create(byte[] data, ref int index, out BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo obj)
            {
                // The finally block nulls obj on every failure path, which the outer loop relies
                // on to stop.
                bool ret = false;
                obj = null;

                try
                {
                    try
                    {
                        obj = new BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo();

                        // Create [Attribute Handle] value from data stream
                        ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                        if (!ret)
                            return ret;

                        // Create [Offset] value from data stream
                        ret = BelmeRixWord.Create(data, ref index, out obj.m_offset);
                        if (!ret)
                            return ret;

                        // Create [Value] value from data stream
                        ret = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
                        if (!ret)
                            return ret;

                        ret = true;
                    }
                    catch (System.Exception)
                    {
                        ret = false;
                    }
                }
                finally
                {
                    if (!ret)
                    {
                        obj = null;
                    }
                }

                return ret;
            } // Create Method

			/// <summary>
			/// Generate data stream from source.
			/// <b>[Attribute Handle] | [Offset] | [Value]</b>
			/// Command subunit Method.
			/// </summary>
			/// <param name="bytes">The bytes.</param>
            public override void GetBytes(out byte[] bytes)
            {
                // Layout: attribute handle, then offset, then value. This must stay in the order
                // Create reads it.
                int currentIndex = 0;
                bytes = new byte[0];
                byte[] src = null;

				// [Attribute Handle]
                this.m_attributeHandle.GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

				// [Offset]
                this.m_offset.GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

				// [Value]
                this.m_value.GetBytes(out src);
                BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
            } // GetBytes Method
#endregion
        } // Class BelmeRixReliableCharacteristicValueWritesInfo
#endregion
#endregion
    } // Class BelmeRixCmdReliableCharacteristicValueWrites

    /// <summary>
    /// Class that defines the Read Characteristic Descriptor command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0E")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReadCharacteristicDescriptor : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        #endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadCharacteristicDescriptor"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes] - Attribute Handle.</param>
        public BelmeRixCmdReadCharacteristicDescriptor(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle) :
            base("CMD_READ_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
        } // BelmeRixCmdReadCharacteristicDescriptor Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadCharacteristicDescriptor"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdReadCharacteristicDescriptor() :
            base("CMD_READ_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
        } // BelmeRixCmdReadCharacteristicDescriptor Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadCharacteristicDescriptor obj)
        {
            // Early returns pass through the finally block, so obj is null whenever the result is
            // false.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdReadCharacteristicDescriptor();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // A fixed four-byte frame: connection handle, then attribute handle.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdReadCharacteristicDescriptor

    /// <summary>
    /// Class that defines the Read Long Characteristic Descriptor command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE0F")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdReadLongCharacteristicDescriptor : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixWord m_offset;
        #endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadLongCharacteristicDescriptor"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes] - Attribute Handle.</param>
        /// <param name="offset">[2 bytes] - Attribute Value offset.</param>
        public BelmeRixCmdReadLongCharacteristicDescriptor(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixWord offset) :
            base("CMD_READ_LONG_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
            this.m_offset = offset;
        } // BelmeRixCmdReadLongCharacteristicDescriptor Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdReadLongCharacteristicDescriptor"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdReadLongCharacteristicDescriptor() :
            base("CMD_READ_LONG_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
        } // BelmeRixCmdReadLongCharacteristicDescriptor Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }

        /// <summary>
        /// Gets the offset.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public BelmeRixWord Offset
        {
            get { return this.m_offset; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdReadLongCharacteristicDescriptor obj)
        {
            // Early returns pass through the finally block, so obj is null whenever the result is
            // false.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdReadLongCharacteristicDescriptor();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    // Create [Offset] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_offset);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle] | [Offset]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // A fixed six-byte frame: connection handle, then attribute handle, then offset.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Offset]
            this.m_offset.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdReadLongCharacteristicDescriptor

    /// <summary>
    /// Class that defines the Write Characteristic Descriptor command.
    /// </summary>
    /// <seealso cref="RensaTor.Common.Hardware.BelmeRixProtocolCmdBase" />
    [BelmeRixDongleCmd("FE10")]
    [BelmeRixDongleCmdRequestTimeout("True", "32000")]
    public class BelmeRixCmdWriteCharacteristicDescriptor : BelmeRixProtocolCmdBase
    {
#region Private Class Members Declaration
        private BelmeRixWord m_connectionHandle;
        private BelmeRixWord m_attributeHandle;
        private BelmeRixData<ushort> m_value;
#endregion

#region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicDescriptor"/> class.
        /// Command constructor.
        /// </summary>
        /// <param name="connectionHandle">[2 bytes] - Connection Handle.</param>
        /// <param name="attributeHandle">[2 bytes] - Attribute Handle.</param>
        /// <param name="value">[variant] - Attribute Value to be written starting from Offset.</param>
        public BelmeRixCmdWriteCharacteristicDescriptor(BelmeRixWord connectionHandle, BelmeRixWord attributeHandle, BelmeRixData<ushort> value) :
            base("CMD_WRITE_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
            this.m_connectionHandle = connectionHandle;
            this.m_attributeHandle = attributeHandle;
            this.m_value = value;
        } // BelmeRixCmdWriteCharacteristicDescriptor Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixCmdWriteCharacteristicDescriptor"/> class.
        /// Command constructor, private so user can't construct empty command.
        /// </summary>
        private BelmeRixCmdWriteCharacteristicDescriptor() :
            base("CMD_WRITE_CHARACTERISTIC_DESCRIPTOR", "GATT")
        {
        } // BelmeRixCmdWriteCharacteristicDescriptor Constructor
#endregion

#region Public Properties Declaration
        /// <summary>
        /// Gets the connection handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The connection handle.
        /// </value>
        public BelmeRixWord ConnectionHandle
        {
            get { return this.m_connectionHandle; }
        }

        /// <summary>
        /// Gets the attribute handle.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The attribute handle.
        /// </value>
        public BelmeRixWord AttributeHandle
        {
            get { return this.m_attributeHandle; }
        }

        /// <summary>
        /// Gets the value.
        /// Command Property.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public BelmeRixData<ushort> Value
        {
            get { return this.m_value; }
        }
#endregion

#region Public Methods
        /// <summary>
        /// Generate command object from data stream.
        /// </summary>
        /// <param name="data">Data stream.</param>
        /// <param name="index">Pass out the index, to contiue the Create process.</param>
        /// <param name="obj">Pass out the valid command object. <b>If failed, this value always null.</b></param>
        /// <returns>Process result.</returns>
        public static bool Create(byte[] data, ref int index, out BelmeRixCmdWriteCharacteristicDescriptor obj)
        {
            // Early returns pass through the finally block, so obj is null whenever the result is
            // false.
            bool ret = false;
            obj = null;

            try
            {
                try
                {
                    obj = new BelmeRixCmdWriteCharacteristicDescriptor();

                    // Create [Connection Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_connectionHandle);
                    if (!ret)
                        return ret;

                    // Create [Attribute Handle] value from data stream
                    ret = BelmeRixWord.Create(data, ref index, out obj.m_attributeHandle);
                    if (!ret)
                        return ret;

                    // Create [Value] value from data stream
                    ret = BelmeRixData<ushort>.Create(data, ref index, out obj.m_value);
                    if (!ret)
                        return ret;

                    ret = true;
                }
                catch (System.Exception)
                {
                    ret = false;
                }
            }
            finally
            {
                if (!ret)
                {
                    obj = null;
                }
            }

            return ret;
        } // Create Method

        /// <summary>
        /// Generate data stream from source.
        /// <b>[Connection Handle] | [Attribute Handle] | [Value]</b>
        /// Command Method.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public override void GetBytes(out byte[] bytes)
        {
            // Layout: connection handle, then attribute handle, then value. This is the same shape
            // as the characteristic value write frames.
            int currentIndex = 0;
            bytes = new byte[0];
            byte[] src = null;

            // [Connection Handle]
            this.m_connectionHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Attribute Handle]
            this.m_attributeHandle.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);

            // [Value]
            this.m_value.GetBytes(out src);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(src, 0, ref bytes, ref currentIndex, src.Length);
        } // GetBytes Method
#endregion
    } // Class BelmeRixCmdWriteCharacteristicDescriptor
}
