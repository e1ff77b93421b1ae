// Stand-in for the Unity engine (UnityEngine): the Android Java bridge, standing in for a device, for running the game's scripts without Unity.
//
// Every Java call prints one line "[AndroidJava] <class>.<member>(<args>)" and answers the type's default, except:
// a call answering a Java object answers a stand-in object named "<class>.<member>()" (Class.forName: the class
// named), as a device would (the looper, thread, activity, services, intents and classes the callers chain from all
// exist; FatApp_AndroidJava's static initialiser calls on through them); a Java array answers an empty array;
// runOnUiThread(runnable) runs the runnable at once. The one null object: a PendingIntent look-up with FLAG_NO_CREATE
// (nothing is ever really scheduled here, so none exists), raised as Unity raises a null Java object, with the
// message "JNI: Init'd AndroidJavaObject with null ptr!" that the callers catch.
using System;
using System.Text;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject
	{
		private const int FLAG_NO_CREATE = 0x20000000;

		protected readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			Print("new " + className, args);
		}

		internal AndroidJavaObject(string className, bool quiet)
		{
			m_ClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Print(m_ClassName + "." + methodName, args);
			if (methodName == "runOnUiThread" && args != null && args.Length == 1 && args[0] is AndroidJavaRunnable run)
			{
				run();
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Print(m_ClassName + "." + methodName, args);
			return Answer<ReturnType>(methodName + "()", args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Print(m_ClassName + "." + methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Print(m_ClassName + "." + methodName, args);
			return Answer<ReturnType>(methodName + "()", args);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			Print(m_ClassName + "." + fieldName, null);
			return Answer<FieldType>(fieldName, null);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Print(m_ClassName + "." + fieldName, null);
			return Answer<FieldType>(fieldName, null);
		}

		public override string ToString()
		{
			return m_ClassName;
		}

		private T Answer<T>(string member, object[] args)
		{
			Type t = typeof(T);
			if (t == typeof(AndroidJavaObject) || t == typeof(AndroidJavaClass))
			{
				if (m_ClassName == "android.app.PendingIntent" && args != null && Array.Exists(args, a => a is int flags && (flags & FLAG_NO_CREATE) != 0))
				{
					throw new Exception("JNI: Init'd AndroidJavaObject with null ptr!");
				}
				string name = member == "forName()" && args != null && args.Length > 0 && args[0] is string s ? s : m_ClassName + "." + member;
				return (T)(object)(t == typeof(AndroidJavaClass) ? new AndroidJavaClass(name, true) : new AndroidJavaObject(name, true));
			}
			if (t.IsArray)
			{
				return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
			}
			if (t == typeof(string) && member == "getPath()")
			{
				// The device's storage stands in a folder under this machine's data folder.
				return (T)(object)System.IO.Path.Combine(Application.persistentDataPath, "android");
			}
			return default(T);
		}

		private static void Print(string what, object[] args)
		{
			StringBuilder sb = new StringBuilder("[AndroidJava] ").Append(what);
			if (args != null)
			{
				sb.Append('(');
				for (int i = 0; i < args.Length; i++)
				{
					sb.Append(i > 0 ? ", " : "").Append(args[i] == null ? "null" : args[i] is string ? "\"" + args[i] + "\"" : args[i] is bool b ? (b ? "true" : "false") : args[i].ToString());
				}
				sb.Append(')');
			}
			Console.WriteLine(sb.ToString());
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
			Console.WriteLine("[AndroidJava] class " + className);
		}

		internal AndroidJavaClass(string className, bool quiet) : base(className, quiet)
		{
		}
	}

	/// <summary>A C# object standing in for a Java interface; Invoke calls the subclass's method of that name by reflection.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			Engine.Call(this, methodName, args);
			return null;
		}

		public override string ToString()
		{
			return "proxy " + javaInterface;
		}
	}
}
