using System;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// Plain singleton, created on first use of S.
	/// </summary>
	public class TSingleton<T> where T : class
	{
		private static T s_Instance;

		public static T S
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = (T)Activator.CreateInstance(typeof(T), true);
					(s_Instance as TSingleton<T>)?.OnSingletonInit();
				}
				return s_Instance;
			}
		}

		public virtual void OnSingletonInit()
		{
		}
	}

	/// <summary>
	/// Object path (names joined by '/') of a MonoBehaviour singleton.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TMonoSingletonAttribute : Attribute
	{
		public string AbsolutePath { get; private set; }

		public TMonoSingletonAttribute(string path)
		{
			AbsolutePath = path;
		}
	}

	/// <summary>
	/// MonoBehaviour singleton: S finds or creates the GameObject at the attribute's path (default: the type name).
	/// </summary>
	public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
	{
		private static T s_Instance;

		public static T S
		{
			get
			{
				if (s_Instance == null)
				{
					var attr = (TMonoSingletonAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TMonoSingletonAttribute));
					string path = attr != null ? attr.AbsolutePath : typeof(T).Name;
					Transform node = null;
					foreach (string part in path.Split('/'))
					{
						Transform child = node == null ? GameObject.Find(part)?.transform : node.Find(part);
						if (child == null)
						{
							child = new GameObject(part).transform;
							if (node != null)
							{
								child.SetParent(node);
							}
						}
						node = child;
					}
					s_Instance = node.gameObject.GetComponent<T>();
					if (s_Instance == null)
					{
						s_Instance = node.gameObject.AddComponent<T>();
					}
					s_Instance.OnSingletonInit();
				}
				return s_Instance;
			}
		}

		public virtual void OnSingletonInit()
		{
		}
	}
}
