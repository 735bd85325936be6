/*
 * Interns command identifiers in a static registry keyed by "category.name", so ObtainID returns
 * one shared instance per full name and, with no Equals override, identifiers compare by
 * reference.
 */
namespace RensaTor.Common.Base
{
    public class BelmeRixCommandID
    {
        #region Members
        private static readonly object m_lock = new object();
        /// <summary>
        /// Read and written only inside ObtainID while holding m_lock.
        /// </summary>
        private static readonly CyDictionary<string, BelmeRixCommandID> m_commands = new CyDictionary<string, BelmeRixCommandID>();
        private readonly string m_category;
        private readonly string m_name;
        private readonly string m_fullname;
        #endregion

        #region Properties
        public string Category
        {
            get { return m_category; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string FullName
        {
            get { return m_fullname; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so every instance comes from ObtainID and is registered.
        /// </summary>
        private BelmeRixCommandID(string category, string name)
        {
            m_category = category;
            m_name = name;
            m_fullname = m_category + "." + m_name;
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return FullName;
        }
        #endregion

        #region Public Static Methods
        public static BelmeRixCommandID ObtainID(string category, string name)
        {
            BelmeRixCommandID result;
            // Locking makes the check-then-add atomic, so concurrent first requests for a name get
            // one instance.
            lock (m_lock)
            {
                result = null;
                // Category "a.b" with name "c" and category "a" with name "b.c" both give "a.b.c"
                // and share whichever instance was created first.
                var fullname = category + "." + name;
                if (m_commands.ContainsKey(fullname))
                    result = m_commands[fullname];
                else
                {
                    result = new BelmeRixCommandID(category, name);
                    m_commands.Add(fullname, result);
                }
            }
            return result;
        }
        #endregion
    }
}
