// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events): the members the
// scripts call. Listeners are plain delegates; the host invokes them for a click or a slider move.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners() { calls.Clear(); }

		// A listener on an object that Instantiate copied is pointed at the copy.
		internal UnityEventBase Copy(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			copy.calls = calls.Select(d => d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d).ToList();
			return copy;
		}

		protected void Call(params object[] args)
		{
			foreach (var d in calls.ToList())
			{
				try
				{
					d.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { Call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { Call(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		string current = "";

		public string text
		{
			get { return current; }
			set { current = value; Engine.changed?.Invoke(this); }
		}
	}

	public class RawImage : Behaviour
	{
		public Texture texture;

		public void SetNativeSize()
		{
			if (texture != null) ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Behaviour
	{
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get { return current; }
			set
			{
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
