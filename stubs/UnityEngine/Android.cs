// Stand-in of the Unity engine's Java bridge (AndroidJavaObject): the "Java" class is a C# class
// with the same full name in a loaded assembly, created and called by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		object instance;
		Type type;

		public AndroidJavaObject(string strClassName, params object[] args)
		{
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(strClassName, false)).FirstOrDefault(t => t != null);
			if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + strClassName);
			instance = Activator.CreateInstance(type, args);
		}

		object Invoke(object target, BindingFlags flags, string strMethod, object[] args)
		{
			MethodInfo method = type.GetMethods(flags | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == strMethod && m.GetParameters().Length == args.Length);
			if (method == null) throw new Exception("java.lang.NoSuchMethodError: " + strMethod);
			try { return method.Invoke(target, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		public void Call(string strMethod, params object[] args) { Invoke(instance, BindingFlags.Instance, strMethod, args); }
		public T Call<T>(string strMethod, params object[] args) { return (T)Invoke(instance, BindingFlags.Instance, strMethod, args); }
	}
}
