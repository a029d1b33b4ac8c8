using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>Repeating callbacks on real (unscaled) or scaled time; the tick gets the count 1, 2, 3...</summary>
	public class Timer : TMonoSingleton<Timer>
	{
		private class Item
		{
			public int id;
			public Action<int> tick;
			public float interval;
			public float left;
			public int repeat;
			public int count;
			public bool scaled;
		}

		private int m_NextId = 1;
		private List<Item> m_Items = new List<Item>();

		/// <summary>repeat -1 runs forever.</summary>
		public int Post2Really(Action<int> tick, float seconds, int repeat = 1)
		{
			return Post(tick, seconds, repeat, false);
		}

		public int Post2Scale(Action<int> tick, float seconds, int repeat = 1)
		{
			return Post(tick, seconds, repeat, true);
		}

		private int Post(Action<int> tick, float seconds, int repeat, bool scaled)
		{
			var item = new Item { id = m_NextId++, tick = tick, interval = seconds, left = seconds, repeat = repeat, scaled = scaled };
			m_Items.Add(item);
			return item.id;
		}

		public void Cancel(int id)
		{
			m_Items.RemoveAll(x => x.id == id);
		}

		private void Update()
		{
			foreach (var item in m_Items.ToArray())
			{
				if (!m_Items.Contains(item))
				{
					continue;
				}
				item.left -= item.scaled ? Time.deltaTime : Time.unscaledDeltaTime;
				// A small margin keeps float sums of frame times from slipping a tick to the next frame.
				if (item.left > 1e-4f)
				{
					continue;
				}
				item.left += item.interval;
				item.count++;
				if (item.repeat > 0 && item.count >= item.repeat)
				{
					m_Items.Remove(item);
				}
				item.tick?.Invoke(item.count);
			}
		}
	}
}
