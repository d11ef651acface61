// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI): there is no Java VM, so calls do nothing and answer defaults.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A Java object with no Java behind it. Calls do nothing; a call or field read answers default(T),
	/// except that an AndroidJavaObject answer is another such blank object (not null), so chains of
	/// calls run to their end (a "size" of 0, a null string) instead of throwing.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args) => Blank<ReturnType>();

		public FieldType Get<FieldType>(string fieldName) => Blank<FieldType>();

		public void Dispose()
		{
		}

		internal static T Blank<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject();
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName) => Blank<FieldType>();

		public void SetStatic<FieldType>(string fieldName, FieldType val)
		{
		}
	}

	/// <summary>A C# object that Java would call through an interface; nothing Java-side ever calls it here.</summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}
	}

	public static class AndroidJNI
	{
		/// <summary>0, JNI's success code.</summary>
		public static int PushLocalFrame(int capacity) => 0;

		public static IntPtr PopLocalFrame(IntPtr ptr) => IntPtr.Zero;
	}
}
