/*
 * Holds a list of comparable items that can be copied and compared as a whole. Clone builds a new
 * list from the same elements, so reference-type items are shared, not copied. Equals and
 * CompareTo both walk the two lists in order using each item's CompareTo. Two lists are equal
 * exactly when they have the same length and every pair compares as 0. CompareTo ranks by length
 * first, then by the first pair that differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// A clonable list supporting two methods we can store, IClonable and IComparable
    /// </summary>
    public class BelmeRixClonableList<T> : List<T>, ICloneable, IComparable where T : IComparable<T>
    {
        /// <summary>
        /// Base constructor
        /// </summary>
        public BelmeRixClonableList() : base() { }

        /// <summary>
        /// Base constructor using IEnumerable
        /// </summary>
        public BelmeRixClonableList(IEnumerable<T> list) : base(list) { }

#region ICloneable Members
        public object Clone()
        {
            return new BelmeRixClonableList<T>(this);
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            BelmeRixClonableList<T> that = obj as BelmeRixClonableList<T>;
            if (null == that)
            {
                return false;
            }

            // Lengths are checked first so the loop below never indexes past the end of the
            // shorter list.
            if (Count != that.Count)
            {
                return false;
            }

            for (Int32 i = 0; i < Count; i++)
            {
                if (0 != this[i].CompareTo(that[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

#endregion

#region IComparable Members

        public int CompareTo(object obj)
        {
            // Anything that is not this list type, null included, gets -1, which places this list
            // before it.
            int retval = -1;

            BelmeRixClonableList<T> that = obj as BelmeRixClonableList<T>;
            if (null == that)
            {
                return retval;
            }

            if (Count != that.Count)
            {
                // Length wins over content, so [9] against [1, 2] gives -1.
                retval = (Count < that.Count) ? -1 : 1;
                return retval;
            }

            retval = 0;
            for (Int32 i = 0; i < Count; i++)
            {
                retval = this[i].CompareTo(that[i]);
                if (0 != retval)
                {
                    break;
                }
            }

            // Two empty lists compare as 0, because the loop never runs and the value set
            // before it is returned.
            return retval;
        }
#endregion
    }
}
