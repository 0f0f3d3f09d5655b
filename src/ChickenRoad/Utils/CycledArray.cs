namespace ChickenRoad.Utils
{
    /// <summary>
    /// Walks an array in a loop: next() after the last item goes back to the first.
    /// </summary>
    public class CycledArray<T>
    {
        private readonly T[] _items;
        private int _index;

        public CycledArray(T[] items)
        {
            _items = items;
        }

        public T current => _items[_index];

        public T next()
        {
            _index = (_index + 1) % _items.Length;
            return current;
        }

        public void Reset()
        {
            _index = 0;
        }
    }
}
