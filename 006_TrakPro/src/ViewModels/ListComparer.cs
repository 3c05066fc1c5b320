namespace TrakPro.ViewModels
{

    using System.Linq;
    using System.Collections.Generic;

    // Create a comparer for lists since functional equality is based on all elements
    // being equal and in the same order
    class ListComparer<T> : IEqualityComparer<List<T>>
    {
        public bool Equals(List<T> x, List<T> y)
        {
            return x.SequenceEqual(y);
        }

        public int GetHashCode(List<T> obj)
        {
            int hash = 0;

            foreach (T t in obj)
            {
                hash = hash ^ t.GetHashCode();
            }

            return hash;
        }
    }
}
