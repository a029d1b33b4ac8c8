/*
 * Gathers small shared helpers. Log formats messages for the Unity console, and FloatMessage puts
 * a text object under the UI canvas and removes it after a delay. The extension methods cover
 * parsing, random ranges, time text, resetting a transform, creating objects by reflection and
 * delayed calls. FloatMessage relies on UIMgr's singleton both for the canvas and for running the
 * delay coroutine.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public interface IMgr
	{
		void Init();
		void Update();
	}

	/// <summary>Sound manager (no sounds are played by this code).</summary>
	public class AudioMgr : TMonoSingleton<AudioMgr>
	{
	}

	public enum LoginType
	{
		Wechat,
	}

	/// <summary>Image shown from a URL; keeps the URL (no download here).</summary>
	public class NetImageView : MonoBehaviour
	{
		public string imageUrl { get; set; }
	}

	/// <summary>A short message floating over the UI for a moment.</summary>
	public class FloatMessage : TSingleton<FloatMessage>
	{
		private const float SHOW_TIME = 1.5f;

		public void ShowMsg(string msg)
		{
			Log.i("FloatMessage: {0}", msg);
			var go = new GameObject("FloatMessage");
			go.transform.SetParent(TMonoSingleton<UIMgr>.S.uiRoot.rootCanvas.transform);
			go.AddComponent<Text>().text = msg;
			// UIMgr hosts the coroutine because FloatMessage is not a MonoBehaviour and cannot
			// start one itself.
			TMonoSingleton<UIMgr>.S.CallWithDelay(() => UnityEngine.Object.Destroy(go), SHOW_TIME);
		}
	}

	public static class Log
	{
		private static string Format(object msg, object[] args)
		{
			string s = msg?.ToString() ?? "null";
			// string.Format runs only when args are given. A message with literal braces and no
			// args is logged as it is, but once args are passed the braces must be escaped.
			return args != null && args.Length > 0 ? string.Format(s, args) : s;
		}

		public static void i(object msg, params object[] args)
		{
			Debug.Log(Format(msg, args));
		}

		public static void w(object msg, params object[] args)
		{
			Debug.LogWarning(Format(msg, args));
		}

		public static void e(object msg, params object[] args)
		{
			Debug.LogError(Format(msg, args));
		}
	}

	public static class Helper
	{
		public static int String2Int(string s)
		{
			// Null, empty or non-numeric input gives 0. For example, "12" gives 12 and "1.5" gives
			// 0.
			int.TryParse(s, out int v);
			return v;
		}
	}

	public static class RandomHelper
	{
		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max)
		{
			// Unity's int overload excludes max, so Range(0, 3) gives 0, 1 or 2. The float
			// overload below can return max itself.
			return UnityEngine.Random.Range(min, max);
		}

		public static float Range(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}
	}

	public static class StringHelper
	{
		/// <summary>Seconds as "mm:ss".</summary>
		public static string ToMinutes(double seconds)
		{
			// Negative input is clamped to 0 and fractions are cut off, so 125.9 gives "02:05".
			// Minutes are not capped at 59, so 6000 seconds gives "100:00".
			int s = Math.Max(0, (int)seconds);
			return string.Format("{0:D2}:{1:D2}", s / 60, s % 60);
		}
	}

	public static class FrameworkExtensions
	{
		public static void ResetTrans(this Transform trans)
		{
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		public static T GetStringEnum<T>(this string name)
		{
			return (T)Enum.Parse(typeof(T), name);
		}

		/// <summary>A new instance of the class with that name.</summary>
		public static T CreateHandler<T>(this string className) where T : class
		{
			// Only the assembly that declares T is searched, and a type matches by short or full
			// name. The first match wins when short names repeat. Activator needs a public
			// parameterless constructor, and the as-cast gives null when the type is not a T.
			Type type = typeof(T).Assembly.GetTypes().FirstOrDefault(t => t.Name == className || t.FullName == className);
			if (type == null)
			{
				Log.e("No class {0}", className);
				return null;
			}
			return Activator.CreateInstance(type) as T;
		}

		public static Toggle GetActive(this ToggleGroup group)
		{
			return group.ActiveToggles().FirstOrDefault();
		}

		public static void CallWithDelay(this MonoBehaviour mono, Action call, float delay)
		{
			mono.StartCoroutine(DelayCall(call, delay));
		}

		private static IEnumerator DelayCall(Action call, float delay)
		{
			yield return new WaitForSeconds(delay);
			call?.Invoke();
		}
	}
}

namespace SydaTia.Game
{
	public static partial class GameExtensions
	{
		/// <summary>Puts a UI transform over a scene position.</summary>
		public static void ScenePosition2UIPosition(Camera sceneCamera, Camera uiCamera, Vector3 scenePos, Transform uiTrans)
		{
			Vector3 pos = scenePos;
			if (sceneCamera != null && uiCamera != null)
			{
				// Goes from world to screen with the scene camera, then back to world with the UI
				// camera, reusing the screen z as the depth. Only x and y are applied, so the UI
				// transform keeps its own z.
				pos = uiCamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(scenePos));
			}
			uiTrans.position = new Vector3(pos.x, pos.y, uiTrans.position.z);
		}
	}
}
