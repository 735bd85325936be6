// Stand-in for the product's kit database (namespace cykitcustomizer), which is not available: the
// product id the installer was started for and the prerequisite package the kit names.
using System;
using Galdenia.CyInstaller.Core;

namespace cykitcustomizer
{
    public class CykitDb
    {
        private readonly string m_productId;

        public CykitDb()
        {
            m_productId = CyInstallerCommonData.ProductID;
        }

        public string ProductID
        {
            get { return m_productId; }
        }

        // The kit names no prerequisite package: the program needs only the .NET Framework (or Mono).
        public string PrerequisiteID
        {
            get { return String.Empty; }
        }
    }
}
