// Part of the Unity engine stand-in: calls a component's own (often private) methods by name, as Unity calls its
// messages, persistent UnityEvent calls and animation events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Reflect {
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		public static MethodInfo Find(Type type, string name, int argCount) {
			var key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			// Methods are matched by name and parameter count only, with the most derived class
			// searched first and the first match in a class winning; Unity binds a persistent
			// UnityEvent call by its argument type.
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethod) { found = m; break; }
			cache[key] = found;
			return found;
		}

		public static bool Has(object target, string name, int argCount) { return Find(target.GetType(), name, argCount) != null; }

		/// <summary>Calls target.name(args); exceptions from the game are reported and swallowed, as Unity logs them.</summary>
		public static object Call(object target, string name, object[] args) {
			if (args == null)
				args = new object[0];
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null) {
				Engine.Report("no method " + target.GetType().Name + "." + name + " taking " + args.Length + " argument(s)");
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				converted[i] = Convert(args[i], ps[i].ParameterType);
			try {
				return m.Invoke(target, converted);
			} catch (TargetInvocationException e) {
				Engine.ReportException(e.InnerException ?? e, target.GetType().Name + "." + name);
				return null;
			}
		}

		private static object Convert(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.ToObject(type, value);
			try {
				return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			} catch (Exception) {
				return value;
			}
		}
	}
}
