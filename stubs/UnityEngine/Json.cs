// Stand-in for the Unity engine's JsonUtility and its SerializeField attribute, handing the work to
// Newtonsoft.Json with the engine's rules: only fields (public ones and [SerializeField] non-public
// ones, not static, readonly or [NonSerialized]), no properties; field types the engine can serialise
// (primitives, enums, strings, its own structs such as Vector3 and Color, [Serializable] classes and
// structs, and arrays and lists of those). References to engine objects are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeFieldAttribute : Attribute
	{
	}

	public static class JsonUtility
	{
		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new EngineContractResolver(),
			NullValueHandling = NullValueHandling.Include,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			TypeNameHandling = TypeNameHandling.None
		});

		/// <summary>Floats are written so they read back exactly.</summary>
		public static string ToJson(object obj)
		{
			if (obj == null)
			{
				return "";
			}
			using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
			{
				using (JsonTextWriter w = new JsonTextWriter(sw))
				{
					serializer.Serialize(w, obj);
				}
				return sw.ToString();
			}
		}

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return default(T);
			}
			object obj = EngineContractResolver.NewInstance(typeof(T));
			Populate(json, obj);
			return (T)obj;
		}

		/// <summary>Sets the fields the text names; fields it lacks keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null)
			{
				throw new ArgumentNullException("objectToOverwrite");
			}
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			Populate(json, objectToOverwrite);
		}

		static void Populate(string json, object obj)
		{
			try
			{
				using (JsonTextReader r = new JsonTextReader(new StringReader(json)))
				{
					r.DateParseHandling = DateParseHandling.None;
					serializer.Populate(r, obj);
				}
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}

	// Tells Newtonsoft.Json which members the engine would serialise, and how.
	class EngineContractResolver : DefaultContractResolver
	{
		public EngineContractResolver()
		{
			IgnoreSerializableAttribute = true;
			IgnoreSerializableInterface = true;
		}

		internal static object NewInstance(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
		}

		static bool IsEngineStruct(Type t)
		{
			return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly == typeof(JsonUtility).Assembly;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializableClassOrStruct(Type t)
		{
			// The runtime's own types (string, List<T>, DateTime ...) are not the game's serialisable classes.
			if (t.Assembly == typeof(object).Assembly || t.IsPrimitive || t.IsEnum || t.IsAbstract || t.IsInterface)
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsPlainType(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string);
		}

		static bool IsSerializableElement(Type t)
		{
			return IsPlainType(t) || IsEngineStruct(t) || IsSerializableClassOrStruct(t);
		}

		// The field types the engine writes: no dictionaries, no arrays of arrays, no engine objects.
		static bool IsSerializableField(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (IsList(t))
			{
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			return IsSerializableElement(t);
		}

		static bool IsCollection(Type t)
		{
			return t.IsArray || IsList(t);
		}

		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			// Base class fields first, then the derived ones, as the engine orders them.
			List<Type> chain = new List<Type>();
			for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			List<MemberInfo> members = new List<MemberInfo>();
			foreach (Type t in chain)
			{
				// The engine's own component and object classes keep nothing of theirs in the text.
				if (t.Assembly == typeof(JsonUtility).Assembly && typeof(Object).IsAssignableFrom(t))
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute), false))
					{
						continue;
					}
					if (!IsSerializableField(f.FieldType))
					{
						continue;
					}
					members.Add(f);
				}
			}
			return members;
		}

		protected override JsonContract CreateContract(Type objectType)
		{
			if (IsEngineStruct(objectType) || (IsSerializableClassOrStruct(objectType) && !IsCollection(objectType)))
			{
				return CreateObjectContract(objectType);
			}
			return base.CreateContract(objectType);
		}

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract c = base.CreateObjectContract(objectType);
			c.OverrideCreator = null;
			c.DefaultCreatorNonPublic = false;
			c.DefaultCreator = () => NewInstance(objectType);
			c.MemberSerialization = MemberSerialization.Fields;
			c.ItemRequired = Required.Default;
			return c;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			FieldInfo f = (FieldInfo)member;
			p.PropertyName = f.Name;
			p.Readable = true;
			p.Writable = true;
			p.Ignored = false;
			p.ShouldSerialize = null;
			p.ValueProvider = new EngineValueProvider(p.ValueProvider, f.FieldType);
			if (IsCollection(f.FieldType))
			{
				// A list in the text replaces the list in the object, it is not appended to it.
				p.ObjectCreationHandling = ObjectCreationHandling.Replace;
			}
			else if (!IsPlainType(f.FieldType) && !f.FieldType.IsValueType)
			{
				// A missing nested object is left out of the text (the engine would write its defaults).
				p.NullValueHandling = NullValueHandling.Ignore;
			}
			return p;
		}
	}

	// Writes a missing string as "" and a missing array or list as [], as the engine does.
	class EngineValueProvider : IValueProvider
	{
		readonly IValueProvider inner;
		readonly Type type;

		public EngineValueProvider(IValueProvider inner, Type type)
		{
			this.inner = inner;
			this.type = type;
		}

		public object GetValue(object target)
		{
			object v = inner.GetValue(target);
			if (v != null)
			{
				return v;
			}
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
			{
				return Activator.CreateInstance(type);
			}
			return null;
		}

		public void SetValue(object target, object value)
		{
			inner.SetValue(target, value);
		}
	}
}
