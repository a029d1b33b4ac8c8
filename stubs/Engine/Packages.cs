// Stand-in for the smaller engine parts and packages: Addressables (+AsyncOperationHandle), SceneManagement, Serialization, Spine (SkeletonGraphic), TaurusX ad SDK (AdPosition).
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
	public enum AsyncOperationStatus { None, Succeeded, Failed }

	internal class AsyncOp<T>
	{
		public T Result;
		public bool IsDone, Released;
		public AsyncOperationStatus Status;
		public Action<AsyncOperationHandle<T>> Completed;
	}

	public struct AsyncOperationHandle<TObject>
	{
		internal AsyncOp<TObject> m_Op;
		public event Action<AsyncOperationHandle<TObject>> Completed
		{
			add { if (m_Op.IsDone) value(this); else m_Op.Completed += value; }
			remove { m_Op.Completed -= value; }
		}
		public TObject Result => m_Op != null ? m_Op.Result : default;
		public bool IsDone => m_Op != null && m_Op.IsDone;
		public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
		public bool IsValid() => m_Op != null && !m_Op.Released;
	}
}

namespace UnityEngine.AddressableAssets
{
	// Assets are the Resources ones (prefab list, placeholders); a load completes on the next frame.
	public static class Addressables
	{
		public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
		{
			var op = new AsyncOp<TObject>();
			var handle = new AsyncOperationHandle<TObject> { m_Op = op };
			PlayerLoop.Post(() =>
			{
				op.Result = Resources.Load(key.ToString(), typeof(TObject)) is TObject r ? r : default;
				op.IsDone = true;
				op.Status = op.Result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
				op.Completed?.Invoke(handle);
			});
			return handle;
		}
		public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
		{
			if (handle.m_Op != null) handle.m_Op.Released = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// One scene only: the loop's scene objects.
	public static class SceneManager { }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		/// <summary>
		/// The old name is ignored. Unity uses it to load data saved under that field name.
		/// </summary>
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

namespace Spine
{
	public class TrackEntry
	{
		public string animationName;
		public bool loop;
	}

	public class AnimationState
	{
		public TrackEntry current;
		/// <summary>
		/// Only the last call is kept, whatever the track index. Spine keeps an entry per track and
		/// plays it over time.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
			=> current = new TrackEntry { animationName = animationName, loop = loop };
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.UI.Graphic
	{
		public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
	}
}

namespace TaurusXAdSdk.Api
{
	public enum AdPosition { Top, Bottom }
}
