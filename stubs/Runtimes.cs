// A plain stand-in for the parts of the UnityScript and Boo runtimes that the decompiled bowlingRoutine
// calls, written for this project from those calls. It is neither runtime.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang {

public class Array {
	readonly List<object> items = new List<object>();

	public void push(object value) { items.Add(value); }

	public System.Array ToBuiltin(Type type) {
		var a = System.Array.CreateInstance(type, items.Count);
		for (var i = 0; i < items.Count; i++) a.SetValue(items[i], i);
		return a;
	}
}

public static class Extensions {
	public static int get_length(System.Array a) { return a.Length; }
}

public static class UnityBuiltins {
	public static int parseInt(string value) { return int.Parse(value); }
}

public static class UnityRuntimeServices {
	// Calls the target's method of that name that takes as many arguments.
	public static object Invoke(object target, string name, object[] args, Type scriptBaseType) {
		return target.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
	}
}
}

namespace Boo.Lang.Runtime {

public static class RuntimeServices {
	// A negative index counts from the end.
	public static int NormalizeArrayIndex(System.Array a, int index) { return index < 0 ? index + a.Length : index; }
	public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	public static bool EqualityOperator(object lhs, object rhs) { return Equals(lhs, rhs); }

	// A property or field by name.
	public static object GetProperty(object target, string name) {
		var t = target.GetType();
		var p = t.GetProperty(name);
		return p != null ? p.GetValue(target) : t.GetField(name).GetValue(target);
	}
}
}
