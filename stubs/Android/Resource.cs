// Stands in for Android's own resource ids (android.R), with Android's numbers; not Android.
namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Content = 0x01020002;
			public const int List = 0x0102000a;
			public const int TabHost = 0x01020012;
		}

		public static class String
		{
			public const int Ok = 0x0104000a;
		}

		public static class Animation
		{
			public const int FadeIn = 0x010a0000;
			public const int FadeOut = 0x010a0001;
		}
	}
}
