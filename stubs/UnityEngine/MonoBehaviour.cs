// Stand-in for UnityEngine.MonoBehaviour: messages found by name on the most-derived class, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal bool m_Awoken;
		internal bool m_On;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Find(methodName, value != null ? 1 : 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)Invoke(m, value);
			return routine == null ? null : PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		// Stops only the coroutines this behaviour started by that name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in PlayerLoop.s_Coroutines)
			{
				if (co.m_Owner == this && co.m_Name == methodName)
				{
					co.m_Done = true;
				}
			}
		}

		// Sends a message: the method of that name (with the argument, or with none) on the
		// most-derived class that declares it, private ones included. False when there is none.
		internal bool Call(string methodName, object value)
		{
			MethodInfo m = Find(methodName, 1) ?? Find(methodName, 0);
			if (m == null)
			{
				return false;
			}
			Invoke(m, value);
			return true;
		}

		// A message that returns an IEnumerator (e.g. a Start coroutine) runs as a coroutine.
		internal bool Call(string methodName)
		{
			MethodInfo m = Find(methodName, 0);
			if (m == null)
			{
				return false;
			}
			IEnumerator routine = Invoke(m, null) as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(routine);
			}
			return true;
		}

		MethodInfo Find(string methodName, int argCount)
		{
			(Type, string, int) key = (GetType(), methodName, argCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = GetType(); t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		// An exception in game code is logged and the frame goes on, as in Unity.
		object Invoke(MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
