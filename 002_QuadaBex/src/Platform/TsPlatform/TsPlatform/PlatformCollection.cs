/*
 * Keeps an untyped, ordered list of objects in an ArrayList and exposes adding, positional
 * removal, lookup, counting and enumeration over it.
 */
using System;
using System.Collections;

namespace TsPlatform
{
    public class PlatformCollection : IEnumerable
    {
        private ArrayList mbrObjectList;

        public PlatformCollection()
        {
            mbrObjectList = new ArrayList();
        }

        public void Add(object Item)
        {
            mbrObjectList.Add(Item);
        }

        public void Remove(int Index)
        {
            mbrObjectList.RemoveAt(Index);
        }

        public void Clear()
        {
            mbrObjectList.Clear();
        }

        /// <summary>
        /// Reports 0 if the backing list is null, otherwise its element count.
        /// </summary>
        public int size()
        {
            if (mbrObjectList != null) return mbrObjectList.Count;
            else return 0;
        }

        public object Value(int Index)
        {
            return mbrObjectList[Index];
        }

        /// <summary>
        /// Returns the backing ArrayList itself, so changes made through it change this collection.
        /// </summary>
        public ArrayList Values()
        {
            return mbrObjectList;
        }

        public IEnumerator GetEnumerator()
        {
            return mbrObjectList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
