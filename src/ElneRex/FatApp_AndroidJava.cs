using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

namespace ElneRex {
	// Helper methods used by FatApp for low-level native Android calls, especially those involving java code.
	// All methods exposed here are thread-safe assuming they are only called from one Unity thread.
	// These methods can only be called on devices (or emulators) and are not available in the editor.
	public class FatApp_AndroidJava {
		/// <summary>
		/// Resolved once from the main Looper thread's context class loader so classes looked up
		/// later by NewAndroidJavaClass come from the app's loader.
		/// </summary>
		private static AndroidJavaObject gClassLoader = getMainClassLoader();
		private static AndroidJavaClass gClassClass = new AndroidJavaClass("java.lang.Class");

		// values of android.content.DialogInterface button constants
		private static class DialogInterface {
			/// <summary>
			/// Platform values of DialogInterface.BUTTON_POSITIVE and BUTTON_NEGATIVE; setButton
			/// places a button by these values.
			/// </summary>
			public const int BUTTON_POSITIVE = -1;
			public const int BUTTON_NEGATIVE = -2;
		}

		// for showNativeAlert
		private class NativeAlertCallback : AndroidJavaProxy {
			private readonly string data;

			protected NativeAlertCallback(string javaInterface, int code) : base(javaInterface) {
				// The code is kept as a string because UnitySendMessage only carries one string
				// argument.
				this.data = String.Format("{0}", code);
			}

			/// <summary>
			/// Forwards the stored code to a GameObject named "FatApp", method
			/// onNativeAlertCallback; that object must exist in the scene or the message is
			/// dropped.
			/// </summary>
			protected void call() {
				AndroidJavaClass classUnityPlayer = GetUnityPlayerClass();
				classUnityPlayer.CallStatic("UnitySendMessage", "FatApp", "onNativeAlertCallback", this.data);
			}
		}

		private class NativeAlertClickCallback : NativeAlertCallback {
			public NativeAlertClickCallback(int code) : base("android.content.DialogInterface$OnClickListener", code) {}
			/// <summary>
			/// Called from Java by name through the proxy, so the name and parameter list must
			/// match OnClickListener.onClick even though the method is private.
			/// </summary>
			private void onClick(AndroidJavaObject dialog, int which) {
				call();
			}
		}

		private class NativeAlertCancelCallback : NativeAlertCallback {
			public NativeAlertCancelCallback(int code) : base("android.content.DialogInterface$OnCancelListener", code) {}
			/// <summary>
			/// Matched by name to OnCancelListener.onCancel; cancel reports code 0, the same as the
			/// first button.
			/// </summary>
			private void onCancel(AndroidJavaObject dialog) {
				call();
			}
		}

		private static AndroidJavaObject getMainClassLoader() {
			AndroidJavaClass classLooper = new AndroidJavaClass("android.os.Looper");
			AndroidJavaObject mainLooper = classLooper.CallStatic<AndroidJavaObject>("getMainLooper");
			AndroidJavaObject mainThread = mainLooper.Call<AndroidJavaObject>("getThread");
			return mainThread.Call<AndroidJavaObject>("getContextClassLoader");
		}

		/// <summary>
		/// Matching by message text means a change in Unity's wording would make null results throw
		/// again.
		/// </summary>
		private static bool isAndroidJavaObjectNullPtrException(Exception e) {
			return e.Message == "JNI: Init'd AndroidJavaObject with null ptr!";
		}

		/// <summary>
		/// Creates an AndroidJavaClass using the Unity classLoader.
		/// </summary>
		/// <returns>The new <see cref="UnityEngine.AndroidJavaClass"/> instance.</returns>
		/// <param name="className">Java class name.</param>
		public static AndroidJavaClass NewAndroidJavaClass(string className) {
			// Calls Class.forName(name, initialize = true, loader), so the class is initialised on
			// lookup.
			return gClassClass.CallStatic<AndroidJavaClass>("forName", className, true, gClassLoader);
		}

		/// <summary>
		/// Gets the Unity player class (com.unity3d.player.UnityPlayer).
		/// </summary>
		/// <returns>The new <see cref="UnityEngine.AndroidJavaClass"/> instance.</returns>
		public static AndroidJavaClass GetUnityPlayerClass() {
			return NewAndroidJavaClass("com.unity3d.player.UnityPlayer");
		}

		/// <summary>
		/// Gets the current running Unity activity.
		/// </summary>
		/// <returns>The current activity.</returns>
		public static AndroidJavaObject GetCurrentActivity() {
			AndroidJavaClass classUnityPlayer = GetUnityPlayerClass();
			return classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		/// <summary>
		/// Calls a method which may return a null AndroidJavaObject instead of throwing an exception.
		/// </summary>
		/// <example>
		/// AndroidJavaObject myObj = FatApp_AndroidJava.CallNullableMethod(myObj, "methodName", null);
		/// </example>
		/// <returns>The result of the method call.</returns>
		/// <param name="obj">AndroidJavaObject instance.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="args">Method args.</param>
		public static AndroidJavaObject CallNullableMethod(AndroidJavaObject obj, string methodName, params object[] args) {
			AndroidJavaObject result = null;
			try {
				// Unity throws when a Java call returns null for an object type; that one
				// exception is turned into a null result and all others are rethrown.
				result = obj.Call<AndroidJavaObject>(methodName, args);
			} catch (Exception e) {
				if (!isAndroidJavaObjectNullPtrException(e)) {
					throw;
				}
			}
			return result;
		}

		/// <summary>
		/// Calls a static method which may return a null AndroidJavaObject instead of throwing an exception.
		/// </summary>
		/// <example>
		/// AndroidJavaObject myObj = FatApp_AndroidJava.CallNullableStaticMethod(myObj, "methodName", null);
		/// </example>
		/// <returns>The result of the method call.</returns>
		/// <param name="obj">AndroidJavaObject instance.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="args">Method args.</param>
		public static AndroidJavaObject CallNullableStaticMethod(AndroidJavaObject obj, string methodName, params object[] args) {
			AndroidJavaObject result = null;
			try {
				result = obj.CallStatic<AndroidJavaObject>(methodName, args);
			} catch (Exception e) {
				if (!isAndroidJavaObjectNullPtrException(e)) {
					throw;
				}
			}
			return result;
		}

		private static Queue<string[]> m_NativeAlertQueue = new Queue<string[]>();

		/// <summary>
		/// Displays a native Android alert dialog using the platform-standard android.app.AlertDialog.
		/// </summary>
		/// <param name="title">Localized alert title.</param>
		/// <param name="message">Localized alert message.</param>
		/// <param name="cancelButton">Localized text for primary button.</param>
		/// <param name="otherButton">Localized text for optional second button, or null to omit it.</param>
		public static void ShowNativeAlert(string title, string message, string cancelButton, string otherButton) {
			AndroidJavaObject activity = GetCurrentActivity();
			string[] input = new[] { title, message, cancelButton, otherButton };
			// The arguments are queued because AndroidJavaRunnable takes no parameters; each
			// enqueue pairs with exactly one dequeue on the UI thread, in the same order.
			lock (((System.Collections.ICollection)m_NativeAlertQueue).SyncRoot) {
				m_NativeAlertQueue.Enqueue(input);
			}
			// Dialogs must be built on the Android UI thread, not the Unity thread.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(showNativeAlertOnUiThread));
		}

		private static void showNativeAlertOnUiThread() {
			string[] input;
			lock (((System.Collections.ICollection)m_NativeAlertQueue).SyncRoot) {
				input = m_NativeAlertQueue.Dequeue();
			}
			string title = input[0];
			string message = input[1];
			string cancelButton = input[2];
			string otherButton = input[3];
			AndroidJavaObject alert = new AndroidJavaObject("android.app.AlertDialog$Builder", GetCurrentActivity());
			AndroidJavaObject dialog = alert.Call<AndroidJavaObject>("create");
			dialog.Call("setTitle", title);
			dialog.Call("setMessage", message);
			// With two buttons the first maps to NEGATIVE with code 0 and the second to POSITIVE
			// with code 1; with one button it is POSITIVE with code 0.
			if (otherButton != null) {
				dialog.Call("setButton", DialogInterface.BUTTON_NEGATIVE, cancelButton, new NativeAlertClickCallback(0));
				dialog.Call("setButton", DialogInterface.BUTTON_POSITIVE, otherButton, new NativeAlertClickCallback(1));
			} else {
				dialog.Call("setButton", DialogInterface.BUTTON_POSITIVE, cancelButton, new NativeAlertClickCallback(0));
			}
			// Back and outside taps cannot dismiss the dialog, so the cancel listener is a
			// fallback that reports code 0.
			dialog.Call("setCancelable", false);
			dialog.Call("setOnCancelListener", new NativeAlertCancelCallback(0));
			dialog.Call("show");
		}

		private static Queue<object[]> m_ShareSheetQueue = new Queue<object[]>();

		/// <summary>
		/// Creates a native sharing dialog.
		/// </summary>
		/// <remarks>
		/// This dialog can be used to share any combination of text, images, email, SMS, social apps, etc. It is
		/// suggested that the email subject and HTML message fields be localized, as well as any parameters included
		/// in the text or image field - e.g., achievement text and images.
		/// </remarks>
		/// <param name="title">Localized message containing text component (may be null).</param>
		/// <param name="subject">Localized Subject line for email or subtitle for Android share dialog (may be null).</param>
		/// <param name="encodedImage">If an image component is present, the output of Texture2D's EncodeToPNG, otherwise null.</param>
		/// <param name="url">Localized message containing URL component (should already be URL-encoded, may be null).</param>
		public static void ShowShareSheet(string title, string subject, byte[] encodedImage, string url) {
			var activity = GetCurrentActivity();

			var saveOkay = false;
			var cacheDir = activity.Call<AndroidJavaObject>("getCacheDir");
			string cachePath = Path.Combine(cacheDir.Call<string>("getPath"), "images");
			string filePath = Path.Combine(cachePath, "screenshot_image.png");
			if (encodedImage != null) {
				try {
					// The image always goes to the same cache path, so a new share overwrites the
					// previous screenshot.
					Directory.CreateDirectory(cachePath);
					File.WriteAllBytes(filePath, encodedImage);
					saveOkay = true;
				} catch (System.SystemException) {
					// ignore, share without the image
				}
			}

			string summary;
			if (title != null) {
				if (url != null) {
					summary = title + " " + url;
				} else {
					summary = title;
				}
			} else {
				if (url != null) {
					summary = url;
				} else {
					summary = null;
				}
			}

			// The localized titles are read on the Unity thread and passed along in order: other,
			// image, text.
			var input = new object[] { summary, subject, !saveOkay ? null : filePath, new[]{I2.Loc.ScriptLocalization.System.SYS_SHARE_OTHER,
				I2.Loc.ScriptLocalization.System.SYS_SHARE_IMAGE, I2.Loc.ScriptLocalization.System.SYS_SHARE_TEXT}};
			
			lock (((System.Collections.ICollection)m_ShareSheetQueue).SyncRoot) {
				m_ShareSheetQueue.Enqueue(input);
			}
			activity.Call("runOnUiThread", new AndroidJavaRunnable(showShareSheetOnUiThread));
		}

		private static void showShareSheetOnUiThread() {
			object[] input;
			AndroidJavaObject activity = GetCurrentActivity();
			lock (((System.Collections.ICollection)m_ShareSheetQueue).SyncRoot) {
				input = m_ShareSheetQueue.Dequeue();
			}
			var text = (string) input[0];
			var subject = (string) input[1];
			var filePath = (string) input[2];
			var dialogInfo = (string[]) input[3];

			string fp = null;
			if (filePath != null) {
				// Without a FileProvider entry in the manifest the authority stays null and the
				// image is dropped, leaving a text-only share.
				fp = getFileProviderAuthority();
			}

			// open the dialog with all the correct platform-provided share options
			var dialogTitle = dialogInfo[0];
			var classIntent = new AndroidJavaClass("android.content.Intent");
			var intent = new AndroidJavaObject("android.content.Intent");
			intent.Call<AndroidJavaObject>("setAction", classIntent.GetStatic<string>("ACTION_SEND"));
			if (fp != null) {
				var javaFile = new AndroidJavaObject("java.io.File", filePath);
				var providerClass = NewAndroidJavaClass("android.support.v4.content.FileProvider");
				var fileUri = providerClass.CallStatic<AndroidJavaObject>("getUriForFile",
					activity, fp, javaFile);
				var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
				var contentType = contentResolver.Call<string>("getType", fileUri);
				var streamKey = classIntent.GetStatic<string>("EXTRA_STREAM");
				// The read grant lets the receiving app open the content URI.
				var grantFlag = classIntent.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
				intent.Call<AndroidJavaObject>("setDataAndType", fileUri, contentType);
				intent.Call<AndroidJavaObject>("putExtra", streamKey, fileUri);
				intent.Call<AndroidJavaObject>("addFlags", grantFlag);
				dialogTitle = dialogInfo[1]; // "Share Image"
			}
			if (text != null) {
				var textKey = classIntent.GetStatic<string>("EXTRA_TEXT");
				intent.Call<AndroidJavaObject>("putExtra", textKey, text);
				// Text only sets the title when no image was attached, so an image with text keeps
				// "Share Image".
				if (dialogTitle == dialogInfo[0]) { // "Share Other"
					dialogTitle = dialogInfo[2]; // "Share Text"
				}
			}
			if (subject != null) {
				var subjectKey = classIntent.GetStatic<string>("EXTRA_SUBJECT");
				intent.Call<AndroidJavaObject>("putExtra", subjectKey, subject);
			}
			// A chooser is always shown, even when only one app can handle the intent.
			var chooser = classIntent.CallStatic<AndroidJavaObject>("createChooser", intent, dialogTitle);
			activity.Call("startActivity", chooser);
		}

		private static string getFileProviderAuthority() {
			string authority = null;
			var activity = GetCurrentActivity();
			var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
			var packageName = activity.Call<AndroidJavaObject>("getPackageName");
			var packageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
			int getProviders = packageManagerClass.GetStatic<int>("GET_PROVIDERS");
			try {
				// Any Java failure while reading the package providers leaves the authority null.
				var package = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, getProviders);
				// A manifest without providers answers a null array, which leaves the authority null.
				var providers = package.Get<AndroidJavaObject[]>("providers") ?? new AndroidJavaObject[0];
				foreach (var provider in providers) {
					// Only the support-library FileProvider class name is recognised.
					if (provider.Get<string>("name") == "android.support.v4.content.FileProvider") {
						authority = provider.Get<string>("authority");
						break;
					}
				}
			} catch (AndroidJavaException) {
				// ignore
			}
			return authority;
		}
	}
}
