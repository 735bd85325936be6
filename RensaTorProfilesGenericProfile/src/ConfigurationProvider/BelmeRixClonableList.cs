/*
 * Extends List<T> so a list can be copied and compared element by element using each element's
 * IComparable<T>. Clone builds a new list holding the same elements. Equals and CompareTo both
 * compare element by element with CompareTo, after first comparing lengths.
 */
using System;
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixClonableList<T> : List<T>, ICloneable, IComparable where T: IComparable<T>
    {
        #region constructor / destructor

        public BelmeRixClonableList() : base() { }
        public BelmeRixClonableList(IEnumerable<T> list) : base(list) { }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The new list takes the same elements in the same order; the elements themselves are
            // not cloned, so reference-type items are shared with the original.
            return new BelmeRixClonableList<T>(this);
        }

        #endregion

        #region object overrides

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            var otherh = obj as BelmeRixClonableList<T>;
            if (otherh == null) return false;
            
            if (this.Count != otherh.Count) return false;
                
            for (int l = 0; l < this.Count; ++l)
            {
                // Element equality means CompareTo returns zero, not element Equals.
                if (this[l].CompareTo(otherh[l]) != 0) return false;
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
            int ret = -1;
            var other = obj as BelmeRixClonableList<T>;
            // Null or any other type always compares as less, returning -1.
            if (other == null) return ret;

            if (this.Count != other.Count)
                ret = (this.Count < other.Count) ? -1 : 1;
            else
            {
                ret = 0;
                for (int l = 0; l < this.Count; ++l)
                {
                    ret = this[l].CompareTo(other[l]);
                    // The first differing element decides the result; equal lengths with all
                    // elements equal, including two empty lists, give 0.
                    if (ret != 0) break;
                }
            }
            return ret;
        }

        #endregion
    }
}
