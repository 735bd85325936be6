/*
 * Reports either a generated address or an error to handlers; both public constructors chain into
 * one private constructor that sets both properties.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile
{
    public class BelmeRixGeneratedBdAddrEventArgs : System.EventArgs
    {
        public BelmeRixBdAddr GeneratedBdAddr { get; private set; }

        public CyErr Error { get; private set; }

        /// <summary>
        /// Success case: Error is fixed to CyErr.OK.
        /// </summary>
        public BelmeRixGeneratedBdAddrEventArgs(BelmeRixBdAddr generatedBdAddr)
            :this(generatedBdAddr, CyErr.OK)
        {
        }

        /// <summary>
        /// Error case: GeneratedBdAddr is null, so handlers must check Error before reading the
        /// address.
        /// </summary>
        public BelmeRixGeneratedBdAddrEventArgs(CyErr err)
            :this(null, err)
        {
        }

        private BelmeRixGeneratedBdAddrEventArgs(BelmeRixBdAddr generatedBdAddr, CyErr err)
        {
            GeneratedBdAddr = generatedBdAddr;
            Error = err;
        }
    }
}
