// Stand-in for the maker's collection library: only the members that the loader calls.
using System;
using System.Collections.Generic;

namespace Fenlalio.CommonLibrary.Collections
{
    public class CustomList<T> : List<T>
    {
        public CustomList()
        {
        }

        public CustomList(IEnumerable<T> items) : base(items)
        {
        }

        public new CustomList<T> FindAll(Predicate<T> match)
        {
            return new CustomList<T>(base.FindAll(match));
        }
    }

    public class EntityList<T> : List<T>
    {
    }
}
