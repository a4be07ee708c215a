using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace FenteLix;

/// <summary>
/// Deep equality for the shipped shapes. They are records and trees of records, so
/// structure is the change test a renderer wants while references still move every frame.
/// </summary>
internal static class Structural
{
	static readonly Dictionary<System.Type, PropertyInfo?[]?> Members = [];

	public static bool Equal(object? a, object? b)
	{
		if (ReferenceEquals(a, b)) return true;
		// Values of different runtime types are never equal.
		if (a is null || b is null || a.GetType() != b.GetType()) return false;
		if (a is System.Array x)
		{
			var y = (System.Array)b;
			if (x.Length != y.Length) return false;
			// Arrays compare element by element, recursively. This is why new arrays with the same
			// contents match.
			for (var i = 0; i < x.Length; i++) if (!Equal(x.GetValue(i), y.GetValue(i))) return false;
			return true;
		}
		var properties = Properties(a.GetType());
		// Not a record: compare with the type's own equality.
		if (properties is null) return a.Equals(b);
		foreach (var p in properties)
			if (!Equal(p!.GetValue(a), p.GetValue(b))) return false;
		return true;
	}

	static PropertyInfo?[]? Properties(System.Type type)
	{
		if (Members.TryGetValue(type, out var found)) return found;
		// Records carry a compiler-generated "<Clone>$" method, and only those are walked.
		// Indexers are skipped because reading them needs arguments. A null entry caches "not a
		// record".
		return Members[type] = type.GetMethod("<Clone>$") is null ? null
			: type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).ToArray();
	}
}
