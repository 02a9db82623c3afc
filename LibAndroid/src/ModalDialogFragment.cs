/*
 * Dialog fragment shown without a title and dismissed by a touch outside it. On each resume it is
 * sized to three quarters of the display width.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace LibAndroid
{
    public class ModalDialogFragment : DialogFragment
    {
		public ModalDialogFragment ()
		{
		}

		public override void OnResume ()
		{
			base.OnResume ();

		    if (this.Dialog != null)
			{
		        var windowManager = global::Android.Runtime.Extensions.JavaCast<IWindowManager>(Activity.GetSystemService(global::Android.Content.Context.WindowService));
            
				var display = windowManager.DefaultDisplay;
				// Integer math means a 1080-pixel-wide display gives 1080 * 9 / 12 = 810 pixels,
				// while the height follows the content.
				this.Dialog.Window.SetLayout(display.Width * 9 / 12, WindowManagerLayoutParams.WrapContent);
			}
		}

		public override global::Android.App.Dialog OnCreateDialog (Bundle savedInstanceState)
		{
			var dialog = base.OnCreateDialog(savedInstanceState);
			// A window feature must be requested before the dialog's content is set, which is why
			// it is requested here at creation.
			dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
			dialog.SetCanceledOnTouchOutside(true);
			return dialog;
		}

	    public override void OnDestroyView()
		{
			if (this.Dialog != null && this.RetainInstance)
			{
			    this.Dialog.SetOnDismissListener(null);
			}
			base.OnDestroyView();
		}
	}
}
