/*
 * Wraps a generic List behind a small list API with Java-style method names, forwarding each call
 * to the inner list and enumerating it directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TsPlatform
{
  public class PlatformArrayList<T> : IEnumerable<T>
	{
		List<T> mbrArrayList;

		public PlatformArrayList()
		{
			mbrArrayList = new List<T>();
		}

		public void Add(T Item)
		{
			mbrArrayList.Add(Item);
		}

		public int Count()
		{
			return mbrArrayList.Count;
		}

		public void Clear()
		{
			mbrArrayList.Clear();
		}

		public bool contains(T element)
		{
			return mbrArrayList.Contains(element);
		}

		public T this[int Index]
		{
			get { return mbrArrayList[Index]; }
			set { mbrArrayList[Index] = value; }
		}

		public T Value(int Index)
		{
			return mbrArrayList[Index];
		}

		public IEnumerator<T> GetEnumerator()
		{
			return mbrArrayList.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return mbrArrayList.GetEnumerator();
		}

		/// <summary>
		/// Returns -1 when the element is absent, otherwise the first matching position found by
		/// the list's equality comparison.
		/// </summary>
		public int indexOf(T element)
		{
			if (!mbrArrayList.Contains(element)) return -1;
			return mbrArrayList.IndexOf(element);
		}

		/// <summary>
		/// Copies the elements into a new array in list order, so later adds or removals on the
		/// list leave the returned array unchanged.
		/// </summary>
		public T[] toNativeArray()
		{
			T[] arrayToReturn = new T[mbrArrayList.Count];
			int index = 0;
			foreach (T tempElement in mbrArrayList)
			{
				arrayToReturn[index++] = tempElement;
			}
			return arrayToReturn;
		}

		/// <summary>
		/// Returns true even when the item was not in the list, since the inner Remove result is
		/// ignored; false comes only from a thrown exception, after it is logged.
		/// </summary>
		public bool Remove(T item)
		{
			try
			{
				mbrArrayList.Remove(item);
				return true;
			}
			catch (Exception ex)
			{
				TelveTix.TsLogger.LogGeneralLog(string.Format("Exception thrown but handled with a return false. Message : {0} | Stack Trace : {1} | Target Site : {2}", ex.Message, ex.StackTrace, ex.TargetSite));
				return false;
			}
		}
	}
}
