using System;
using System.Collections.Generic;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// A dictionary; InnerDictionary gives the plain dictionary view of it.
    /// </summary>
    public class CyDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public Dictionary<TKey, TValue> InnerDictionary
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Two values kept together.
    /// </summary>
    public class CyPair<TFirst, TSecond>
    {
        public CyPair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; private set; }

        public TSecond Second { get; private set; }
    }

    /// <summary>
    /// An enumerable collection of the application.
    /// </summary>
    public interface ICyEnumerable<T> : IEnumerable<T>
    {
    }

    /// <summary>
    /// A class whose Clone returns its own type.
    /// </summary>
    public interface ICyCloneable<T>
    {
        T Clone();
    }

    /// <summary>
    /// Called by CyTree.traverse for each node's data.
    /// </summary>
    public delegate void TreeVisitor<T>(T data, object additionalInfo);

    /// <summary>
    /// Called by BelmeRixJsonBuilder.AppendArray for items 0, 1, 2 ... until it returns false;
    /// sets the item's text and whether it is written as a quoted string.
    /// </summary>
    public delegate bool ArrayItemProviderCb(int index, ref string item, ref bool asString);
}
