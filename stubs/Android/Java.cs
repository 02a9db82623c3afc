// Stands in for Xamarin.Android's Java bindings (Java.Lang, Android.Runtime); not Android.
using System;

namespace Java.Lang
{
	public class Object
	{
		public Object()
		{
		}

		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
		}
	}

	public interface IRunnable
	{
		void Run();
	}

	public class Class : Object
	{
		internal System.Type Type;

		public static Class FromType(System.Type type)
		{
			return new Class { Type = type };
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
	}

	public static class Extensions
	{
		public static T JavaCast<T>(object instance)
		{
			// A plain C# cast here; Xamarin's JavaCast converts through JNI instead.
			return (T)instance;
		}
	}

	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}
