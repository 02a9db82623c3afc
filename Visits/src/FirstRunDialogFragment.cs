/*
 * Builds the welcome alert from string resource IDs through an AlertDialog builder on the host
 * activity, and returns it from OnCreateDialog for the support dialog fragment to show and manage.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Content;

namespace Visits
{
	/// <summary>
	/// Welcome dialog shown once by MainActivity; OK only dismisses it.
	/// </summary>
	public class FirstRunDialogFragment : Android.Support.V4.App.DialogFragment
	{
		public override Dialog OnCreateDialog (Bundle savedInstanceState)
		{	
			AlertDialog.Builder builder = new AlertDialog.Builder (Activity);
			builder
				.SetTitle (Resource.String.Welcome)
				.SetMessage (Resource.String.FirstRunMessage)
				.SetPositiveButton (Android.Resource.String.Ok, new EventHandler<DialogClickEventArgs> (OnOkButton));
			
			return builder.Create ();
		}
		
		/// <summary>
		/// Nothing runs here; the alert closes itself after the button press.
		/// </summary>
		public void OnOkButton (object sender, EventArgs arg)
		{
		}
		
	}
}
