/*
 * Keeps banned items in a plain list, so banning the same item twice stores it twice. Unban
 * removes one occurrence, and Baned does a linear search by equality.
 */
using System.Collections.Generic;

namespace Match3Engine.Utility
{
    public sealed class Banlist<T>
    {
        private List<T> _banlist;

        public Banlist()
        {
            _banlist = new List<T>();
        }
        
        public void Ban(T item)
        {
            _banlist.Add(item);
        }
        
        public void Unban(T item)
        {
            _banlist.Remove(item);
        }
        
        public bool Baned(T item)
        {
            return _banlist.Contains(item);
        }

        public void Clear()
        {
            _banlist.Clear();
        }
    }
}
