using System;
using System.Collections.Generic;
using System.Collections;

namespace TsPlatform;
/// <summary>
/// Wraps a non-generic SortedList with string keys, so enumeration yields entries in sorted key
/// order.
/// </summary>
public class PlatformSortedList : System.Collections.IEnumerable
{
	private System.Collections.SortedList mbrSortedList = null;

	public PlatformSortedList()
	{
		mbrSortedList = new System.Collections.SortedList();
	}

	/// <summary>
	/// Add throws on a duplicate key, while the indexer setter replaces the existing value.
	/// </summary>
	public void Add(String Key, Object Value)
	{
		mbrSortedList.Add(Key, Value);
	}

	public void Remove(String Key)
	{
		mbrSortedList.Remove(Key);
	}

	public bool ContainsKey(Object Key)
	{
		return mbrSortedList.ContainsKey(Key);
	}

	public int Count()
	{
		return mbrSortedList.Count;
	}

	public Object this[String Key]
	{
		get
		{
			return mbrSortedList[Key];
		}
		set
		{
			mbrSortedList[Key] = value;
		}
	}

	public System.Collections.IEnumerator GetEnumerator()
	{
		// Entries are copied into an array first, so the loop enumerates a snapshot and changes
		// made during a foreach do not disturb it.
		TsPlatform.DictionaryEntry[] DictionaryArray = new TsPlatform.DictionaryEntry[mbrSortedList.Count];

		IList KeysList = mbrSortedList.GetKeyList();
		IList ValuesList = mbrSortedList.GetValueList();

		for (int i = 0; i <= mbrSortedList.Count - 1; i++)
		{
			TsPlatform.DictionaryEntry Entry = new TsPlatform.DictionaryEntry();
			Entry.Key = Convert.ToString(KeysList[i]);
			Entry.Value = ValuesList[i];
			DictionaryArray[i] = Entry;
		}


		return DictionaryArray.GetEnumerator();
	}
}
