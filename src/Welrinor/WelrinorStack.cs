/*
 * Last-in, first-out stack backed by a List, with the end of the list as the top. Pop and Peek
 * return default(T) on an empty stack instead of throwing, so for reference types a null result
 * looks the same as a pushed null, and callers needing certainty check IsEmpty first.
 */
using System;
using System.Collections.Generic;

namespace Welrinor
{
	/// <summary>
	/// Welrinor stack.
	/// </summary>
	public class WelrinorStack< T >
	{
		#region My members

		/// <summary>
		/// The items.
		/// </summary>
		private List< T > items = new List< T >();

		#endregion

		#region My functions

		/// <summary>
		/// Push the specified item.
		/// </summary>
		/// <param name="item">Item.</param>
		public void Push(T item)
		{
			items.Add(item);
		}
		/// <summary>
		/// Pop this instance.
		/// </summary>
		public T Pop()
		{
			if (IsEmpty() == false)
			{
				// Reads the last element and then removes it; working at the end of the list
				// avoids shifting the other items.
				T res = items[items.Count - 1];
				items.RemoveAt(items.Count - 1);
				return res;
			}

			return default(T);
		}
		/// <summary>
		/// Peek this instance.
		/// </summary>
		public T Peek()
		{
			if (IsEmpty() == false)
			{
				return items[items.Count - 1];
			}

			return default(T);
		}
		/// <summary>
		/// Remove the specified item.
		/// </summary>
		/// <param name="item">Item.</param>
		public void Remove(T item)
		{
			// List.Remove deletes only the first match counted from the bottom, so with duplicates
			// the topmost copy stays.
			items.Remove(item);
		}
		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
		public bool IsEmpty()
		{
			return items.Count == 0;
		}
		/// <summary>
		/// Size this instance.
		/// </summary>
		public int Size()
		{
			return items.Count;
		}
		/// <summary>
		/// Determines whether this <see cref="Welrinor.WelrinorStack`1"/> contains the specified item.
		/// </summary>
		/// <returns><c>true</c> if contains the specified item; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		public bool Contains(T item)
		{
			return items.Contains(item);
		}

		#endregion
	}
}
