namespace RensaTor.Common {
    using System;
    using System.Management;
    using System.IO.Ports;

    /// <summary>
    /// This is a wrapper class around .Net SerialPort class to address the IO Exceptions.
    /// </summary>
    public class CySerialPort : SerialPort {
        public CySerialPort()
            : base() {
        }

        public CySerialPort(System.ComponentModel.IContainer container)
            : base(container) {
        }

        public CySerialPort(string portName)
            : base(portName) {
        }

        public CySerialPort(string portName, int baudRate)
            : base(portName, baudRate) {
        }

        public CySerialPort(string portName, int baudRate, Parity parity)
            : base(portName, baudRate, parity) {
        }

        public CySerialPort(string portName, int baudRate, Parity parity, int dataBits)
            : base(portName, baudRate, parity, dataBits) {
        }

        public CySerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits) {
        }


        /// <summary>
        /// This function is for fixing the 'Handle is too small' exception occuring on the 
        /// stream of the serial port.
        /// </summary>
        public new void Open() {
            // The base stream exists only once the port is open, so the finalizer can only be
            // suppressed after base.Open() succeeds.
            base.Open();
            try {
                // Suppressing the stream's finalizer keeps it from running on a handle already
                // torn down, which is the failure this wrapper targets. Any exception here is
                // swallowed so an open port is still usable.
                GC.SuppressFinalize(BaseStream);
            }
            catch (System.Exception) {
                //Ignore the exception at this point
            }
        }


    }

}
