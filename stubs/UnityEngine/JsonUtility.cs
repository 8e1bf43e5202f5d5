// Stand-in for the Unity engine's JsonUtility: hands on to System.Text.Json, fields only (public ones and
// [SerializeField] ones), no engine object references, case-sensitive as in Unity.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
	public static class JsonUtility {
		private static readonly JsonSerializerOptions options = MakeOptions();

		private static JsonSerializerOptions MakeOptions() {
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info => {
				if (info.Kind != JsonTypeInfoKind.Object)
					return;
				for (int i = info.Properties.Count - 1; i >= 0; i--) {
					JsonPropertyInfo p = info.Properties[i];
					if (!(p.AttributeProvider is FieldInfo) || typeof(Object).IsAssignableFrom(p.PropertyType))
						info.Properties.RemoveAt(i);
				}
			});
			return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
		}

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}
