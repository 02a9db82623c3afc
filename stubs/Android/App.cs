// Stands in for Android.App; not Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Stubs.Device;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
	}

	public class Application : Context
	{
		/// <summary>
		/// Both arguments are ignored in this stub; in Xamarin.Android they wrap a Java object
		/// reference and say who owns it.
		/// </summary>
		public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
		{
		}

		public virtual void OnCreate()
		{
		}

		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
		}
	}

	public class Activity : Context
	{
		internal readonly List<Dialog> Dialogs = new List<Dialog>();
		internal ViewGroup Content;
		internal bool Resumed;
		internal bool NoTitle;

		public Intent Intent { get; internal set; }
		public string Title { get; set; }

		public LayoutInflater LayoutInflater
		{
			get { return new LayoutInflater(this); }
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
			Content = new Widget.FrameLayout(this) { Id = Android.Resource.Id.Content };
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnSaveInstanceState(Bundle outState)
		{
			Content.SaveState(outState);
		}

		protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			Content.RestoreState(savedInstanceState);
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		public bool RequestWindowFeature(WindowFeatures featureId)
		{
			// Only NoTitle is recorded, any other feature clears it, and the result is always
			// true; Android keeps each requested feature and returns whether it is supported.
			NoTitle = featureId == WindowFeatures.NoTitle;
			return true;
		}

		public void SetContentView(int layoutResID)
		{
			LayoutInflater.Inflate(layoutResID, Content, true);
		}

		public void SetContentView(View view)
		{
			Content.AddView(view);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Content.FindViewById(id);
		}

		public void OverridePendingTransition(int enterAnim, int exitAnim)
		{
		}

		public void Finish()
		{
			MainLooper.Post(() => Device.Current.Finish(this));
		}

		internal void PerformCreate(Bundle state) { OnCreate(state); }
		internal void PerformRestore(Bundle state) { OnRestoreInstanceState(state); }
		internal void PerformSave(Bundle state) { OnSaveInstanceState(state); }
		internal virtual void PerformResume() { Resumed = true; OnResume(); }
		internal virtual void PerformPause() { Resumed = false; OnPause(); }
		internal virtual void PerformDestroy()
		{
			foreach (var dialog in Dialogs.ToArray())
				dialog.Dismiss();
			OnDestroy();
		}
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal readonly Activity Owner;
		internal View ContentView;
		internal string Title, Message, ButtonText;
		internal EventHandler<DialogClickEventArgs> ButtonHandler;
		IDialogInterfaceOnDismissListener _dismissListener;

		public Dialog(Context context)
		{
			// A Context that is not an Activity throws InvalidCastException here, where Android's
			// Dialog constructor accepts any Context.
			Owner = (Activity)context;
			Window = new Window();
		}

		public Window Window { get; private set; }

		public bool RequestWindowFeature(int featureId)
		{
			return true;
		}

		public void SetCanceledOnTouchOutside(bool cancel)
		{
		}

		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
		{
			_dismissListener = listener;
		}

		internal void SetContentView(View view)
		{
			ContentView = view;
		}

		internal void Show()
		{
			Owner.Dialogs.Add(this);
		}

		public void Dismiss()
		{
			if (!Owner.Dialogs.Remove(this))
				return;
			if (_dismissListener != null)
				_dismissListener.OnDismiss(this);
		}

		internal void ClickButton()
		{
			if (ButtonHandler != null)
				ButtonHandler(this, new DialogClickEventArgs { Which = -1 });
			Dismiss();
		}
	}

	public class AlertDialog : Dialog
	{
		AlertDialog(Context context) : base(context)
		{
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _dialog;

			public Builder(Context context)
			{
				_dialog = new AlertDialog(context);
			}

			public Builder SetTitle(int titleId)
			{
				_dialog.Title = _dialog.Owner.GetString(titleId);
				return this;
			}

			public Builder SetMessage(int messageId)
			{
				_dialog.Message = _dialog.Owner.GetString(messageId);
				return this;
			}

			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
			{
				_dialog.ButtonText = _dialog.Owner.GetString(textId);
				_dialog.ButtonHandler = handler;
				return this;
			}

			public AlertDialog Create()
			{
				return _dialog;
			}
		}
	}
}
