// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (the Java side is absent: calls do nothing and return the type's default).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
