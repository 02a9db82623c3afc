/*
 * Sets the checked state of every checkable view under a parent. It recurses into nested groups,
 * but not into groups that are themselves checkable.
 */
using Android.Views;
using Android.Widget;

namespace LibAndroid
{
	public static class Utils
	{
		public static void SetCheckableChildren(ViewGroup parent, bool val)
		{
			for (int i = 0; i < parent.ChildCount; i++)
			{
				View child = parent.GetChildAt(i);
				if (child is ICheckable)
				{
					((ICheckable) child).Checked = val;
				}
				else
				{
					if (child is ViewGroup)
					{
						SetCheckableChildren((ViewGroup)child, val);
					}
				}
			}
		}
	}
}
