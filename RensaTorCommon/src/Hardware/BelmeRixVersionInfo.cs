/*
 * Holds a four-part dongle version and converts it to and from dotted text, printed as
 * major.minor.revision.build. Parsing fills missing parts with zero, and comparison rebuilds both
 * values as System.Version from that text, so ordering is by major, then minor, then revision,
 * then build.
 */
using System;

namespace RensaTor.Common.Hardware
{
    // Represents BelmeRix dongle version information.
    public class BelmeRixVersionInfo : IComparable<BelmeRixVersionInfo>
    {
        // Major revision number.
        public ushort MajorVersion { get; private set; }

        // Minor revision number.
        public ushort MinorVersion { get; private set; }

        // Build number.
        public ushort BuildNumber { get; private set; }

        // Revision number.
        public ushort Revision { get; private set; }

        public BelmeRixVersionInfo(ushort major, ushort minor)
            : this(major, minor, 0, 0)
        { }

        /// <summary>
        /// The three-argument form treats its third value as the build number and sets revision to
        /// 0, so (1, 2, 5) prints as 1.2.0.5.
        /// </summary>
        public BelmeRixVersionInfo(ushort major, ushort minor, ushort build)
            : this(major, minor, 0, build)
        { }

        public BelmeRixVersionInfo(ushort major, ushort minor, ushort revision, ushort build)
        {
            MajorVersion = major;
            MinorVersion = minor;
            BuildNumber = build;
            Revision = revision;
        }

        // Parses a version string and constructs BelmeRixVersionInfo instance. Returns a null if version string is incorrect.
        public static BelmeRixVersionInfo CreateVersionInfo(string versionText)
        {
            BelmeRixVersionInfo versionInfo = null;

            if (!String.IsNullOrEmpty(versionText))
            {
                string[] parts = versionText.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts != null && parts.Length > 0)
                {
                    // A part that is not a number, or exceeds 65535, makes ushort.Parse throw and
                    // the method returns null; whitespace-only text also fails here because its
                    // single part trims to empty.
                    try
                    {
                        ushort major = 0, minor = 0, rev = 0, build = 0;
                        
                        int arrayCount = parts.Length;

                        if (arrayCount >= 1)
                        {
                            major = ushort.Parse(parts[0].Trim());
                        }

                        if (arrayCount >= 2)
                        {
                            minor = ushort.Parse(parts[1].Trim());
                        }

                        if (arrayCount >= 3)
                        {
                            rev = ushort.Parse(parts[2].Trim());
                        }

                        if (arrayCount >= 4)
                        {
                            build = ushort.Parse(parts[3].Trim());
                        }

                        versionInfo = new BelmeRixVersionInfo(major, minor, rev, build);
                    }
                    catch (Exception exception)
                    {
                        object.ReferenceEquals(exception, exception);
                    }
                }
            }

            return versionInfo;
        }

        public override string ToString()
        {
            return String.Format("{0}.{1}.{2}.{3}", MajorVersion, MinorVersion, Revision, BuildNumber);
        }

        /// <summary>
        /// A null other leaves otherVersionInfo null, and Version.CompareTo ranks any version above
        /// null, returning a positive value.
        /// </summary>
        public int CompareTo(BelmeRixVersionInfo other)
        {
            Version myVersion = new Version(ToString());
            Version otherVersionInfo = null;

            if (other != null)
            {
                otherVersionInfo = new Version(other.ToString());
            }

            return myVersion.CompareTo(otherVersionInfo);
        }
    }
}
