/*
 * Thin wrapper exposing a TSimpleNotifier's listener registration and current value while hiding
 * the rest of it. Add and remove quietly do nothing for a null action or a null notifier.
 */
using UnityEngine;
using System;
using xGameUtility;

namespace selneRo.Utility
{
	public class TValueNotifier<T> where T : IComparable
	{
		private TSimpleNotifier<T> mTSimpleNotifier;

		public TValueNotifier(TSimpleNotifier<T> simpleNotifier)
		{
			mTSimpleNotifier = simpleNotifier;
		}

		public void AddListener(UnityEngine.Events.UnityAction<T, T> action)
		{
			if (action == null || mTSimpleNotifier == null)
				return;

			mTSimpleNotifier.AddListener(action);
		}

		public void RemoveListener(UnityEngine.Events.UnityAction<T, T> action)
		{
			if (action == null || mTSimpleNotifier == null)
				return;

			mTSimpleNotifier.RemoveListener(action);
		}

		/// <summary>
		/// Unlike the listener methods this has no null guard, so it needs a notifier passed to the
		/// constructor.
		/// </summary>
		public T Value
		{
			get
			{
				return mTSimpleNotifier.Value;
			}
		}
	}
}
