// Stand-in for the Unity engine's MonoBehaviour: the base of the game's scripts. Life cycle messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause/Quit) are found by name on the
// script's class or its bases (any access) and called by the PlayerLoop; coroutines, Invoke and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnableCalled;
		internal LifeInfo m_info;

		public static void print(object message) => Debug.Log(message);

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo mi = Messages.Find(GetType(), methodName);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (m_gameObject == null || !m_gameObject.activeInHierarchy) return StartCoroutine((IEnumerator)null);
			var routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value });
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) => Coroutine.Stop(this, c => c.m_methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, c => c.m_routine == routine);
		public void StopCoroutine(Coroutine routine) => Coroutine.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Coroutine.Stop(this, c => true);

		// ---- Invoke ----
		public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
		public bool IsInvoking() => PlayerLoop.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);

		// ---- life cycle (driven by GameObject and PlayerLoop) ----
		internal LifeInfo Info => m_info ??= LifeInfo.Get(GetType());

		internal void LifeAdded()
		{
			PlayerLoop.s_behaviours.Add(this);
			if (m_gameObject.activeInHierarchy) LifeActivate();
		}

		internal void LifeActivate()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				Call(Info.awake);
				if (m_destroyed || !m_gameObject.activeInHierarchy) return;
			}
			if (m_enabled && !m_onEnableCalled) { m_onEnableCalled = true; Call(Info.onEnable); }
		}

		internal void LifeDeactivate()
		{
			if (m_onEnableCalled) { m_onEnableCalled = false; Call(Info.onDisable); }
			Coroutine.Stop(this, c => true);
		}

		internal void LifeEnabledChanged()
		{
			if (!m_awoken || m_destroyed || m_gameObject == null || m_gameObject.m_isAsset || !m_gameObject.activeInHierarchy) return;
			if (m_enabled && !m_onEnableCalled) { m_onEnableCalled = true; Call(Info.onEnable); }
			else if (!m_enabled && m_onEnableCalled) { m_onEnableCalled = false; Call(Info.onDisable); }
		}

		internal void LifeDestroy()
		{
			if (m_onEnableCalled) { m_onEnableCalled = false; Call(Info.onDisable); }
			if (m_awoken) Call(Info.onDestroy);
			Coroutine.Stop(this, c => true);
			PlayerLoop.CancelInvoke(this, null);
			m_destroyed = true;
		}

		internal void LifeStart()
		{
			m_started = true;
			object r = Call(Info.start);
			if (r is IEnumerator e && !m_destroyed) Coroutine.Start(this, e, null);
		}

		internal object Call(Func<MonoBehaviour, object> f)
		{
			if (f == null) return null;
			try { return f(this); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}
	}

	/// <summary>Life cycle methods of one script class, looked up once and compiled to delegates.</summary>
	internal sealed class LifeInfo
	{
		/// <summary>
		/// This stub looks up only these nine messages. Other messages that Unity sends to scripts,
		/// such as FixedUpdate, OnGUI or the physics callbacks, are never called here.
		/// </summary>
		internal Func<MonoBehaviour, object> awake, start, update, lateUpdate, onEnable, onDisable, onDestroy, onApplicationQuit;
		internal Action<MonoBehaviour, bool> onApplicationPause;

		static readonly Dictionary<Type, LifeInfo> s_cache = new Dictionary<Type, LifeInfo>();

		internal static LifeInfo Get(Type t)
		{
			lock (s_cache)
			{
				if (s_cache.TryGetValue(t, out var info)) return info;
				info = new LifeInfo
				{
					awake = Build(t, "Awake"), start = Build(t, "Start"), update = Build(t, "Update"), lateUpdate = Build(t, "LateUpdate"),
					onEnable = Build(t, "OnEnable"), onDisable = Build(t, "OnDisable"), onDestroy = Build(t, "OnDestroy"),
					onApplicationQuit = Build(t, "OnApplicationQuit"),
				};
				MethodInfo pause = Lookup(t, "OnApplicationPause", new[] { typeof(bool) });
				if (pause != null)
				{
					var p = Expression.Parameter(typeof(MonoBehaviour)); var b = Expression.Parameter(typeof(bool));
					info.onApplicationPause = Expression.Lambda<Action<MonoBehaviour, bool>>(Expression.Call(Expression.Convert(p, t), pause, b), p, b).Compile();
				}
				s_cache[t] = info;
				return info;
			}
		}

		internal static MethodInfo Lookup(Type t, string name, Type[] args)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (mi != null && !mi.IsAbstract) return mi;
			}
			return null;
		}

		static Func<MonoBehaviour, object> Build(Type t, string name)
		{
			MethodInfo mi = Lookup(t, name, Type.EmptyTypes);
			if (mi == null) return null;
			var p = Expression.Parameter(typeof(MonoBehaviour));
			Expression call = Expression.Call(Expression.Convert(p, mi.DeclaringType), mi);
			Expression body = mi.ReturnType == typeof(void)
				? Expression.Block(call, Expression.Constant(null, typeof(object)))
				: Expression.Convert(call, typeof(object));
			return Expression.Lambda<Func<MonoBehaviour, object>>(body, p).Compile();
		}
	}

	/// <summary>SendMessage/Invoke/StartCoroutine(string): method by name with 0 or 1 parameter, cached per class.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type t, string name)
		{
			lock (s_cache)
			{
				if (s_cache.TryGetValue((t, name), out var mi)) return mi;
				for (Type k = t; k != null && k != typeof(MonoBehaviour) && mi == null; k = k.BaseType)
					foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { mi = m; break; }
				s_cache[(t, name)] = mi;
				return mi;
			}
		}

		internal static bool Call(MonoBehaviour mb, MethodInfo mi, object value)
		{
			var ps = mi.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (value == null) args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				else if (pt.IsInstanceOfType(value)) args = new[] { value };
				else { Debug.LogError("Failed to call function " + mi.Name + " of class " + mb.GetType().Name + ": wrong argument type " + value.GetType().Name); return true; }
			}
			try { mi.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		/// <summary>Calls the method on every script of the object (disabled ones too); false when none has it.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || go.m_destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				var mi = Find(mb.GetType(), name);
				if (mi != null) any |= Call(mb, mi, value);
			}
			return any;
		}
	}
}
