// Stand-in for Unity's JsonUtility: public fields and [SerializeField] private fields of
// [Serializable] types, no properties; a null string, list or nested class is written as an
// empty one, as Unity does. The work is done by Newtonsoft.Json.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Culture = System.Globalization.CultureInfo.InvariantCulture,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		/// <summary>
		/// There is no check on the type in this stub, so a MonoBehaviour or ScriptableObject type
		/// is built like any other, unlike Unity, which throws ArgumentException for those types.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return JsonConvert.DeserializeObject(json, type, settings);
		}

		class FieldResolver : DefaultContractResolver
		{
			protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type type)
			{
				// GetFields with these flags leaves out private fields declared in base classes,
				// so an inherited [SerializeField] private field is skipped in this stub, whereas
				// Unity serializes it.
				return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
					.Where(f => Serializable(f.FieldType))
					.Cast<MemberInfo>().ToList();
			}

			static bool Serializable(Type t)
			{
				if (t.IsArray) return Serializable(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Serializable(t.GetGenericArguments()[0]);
				return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsSerializable || t.Namespace == "UnityEngine";
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				Type t = ((FieldInfo)member).FieldType;
				if (t == typeof(string) || typeof(IList).IsAssignableFrom(t) && !t.IsArray
					|| t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
					p.ValueProvider = new NotNull(p.ValueProvider, t);
				}
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null) != null)
					c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
				return c;
			}
		}

		/// <summary>Writes a null string, list or [Serializable] class as an empty one.</summary>
		class NotNull : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;
			public NotNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
			public void SetValue(object target, object value) { inner.SetValue(target, value); }
			public object GetValue(object target)
			{
				object v = inner.GetValue(target);
				if (v != null) return v;
				return type == typeof(string) ? string.Empty : Activator.CreateInstance(type, true);
			}
		}
	}
}
