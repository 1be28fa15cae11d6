/*
 * Builds a new list by calling Clone on each element, keeping null elements as default values, and
 * returns null for a null list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Extensions
{
    public static class ListExtension
    {
        public static List<T> Clone<T>(this List<T> oldList) where T : ICloneable
        {
            if (oldList == null)
                return null;

            return oldList.Select(item => item == null ? default(T) : (T)item.Clone()).ToList();
        }
    }
}
