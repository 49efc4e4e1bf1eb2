using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Turns saved records (LevelData and the types inside it, and the downloaded-level record lists) into
/// strings that PlayerPrefs can keep, and back. Every instance field is written, private ones
/// included, and properties are not, so a record comes back exactly as it was stored. Records are
/// rebuilt without running their constructors, as their fields already hold every value.
/// </summary>
public static class ConversionUtility
{
	static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ContractResolver = new FieldContractResolver(),
		NullValueHandling = NullValueHandling.Include,
		FloatFormatHandling = FloatFormatHandling.String
	};

	public static string SerializeToString<T>(T data)
	{
		return JsonConvert.SerializeObject(data, typeof(T), settings);
	}

	/// <summary>
	/// An empty or null string gives the type's default value.
	/// </summary>
	public static T DeserializeFromString<T>(this string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return default(T);
		}
		return JsonConvert.DeserializeObject<T>(data, settings);
	}

	/// <summary>
	/// Serializes the instance fields of a record (private ones and those of its base classes
	/// included) and no properties, as the engine's serializer does for [Serializable] classes.
	/// </summary>
	class FieldContractResolver : DefaultContractResolver
	{
		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			// Records without a parameterless constructor are made empty and then filled field by field.
			if (!objectType.IsValueType && !objectType.IsAbstract &&
				objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				contract.OverrideCreator = null;
				contract.CreatorParameters.Clear();
				contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				contract.DefaultCreatorNonPublic = false;
			}
			return contract;
		}

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			List<JsonProperty> properties = new List<JsonProperty>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					JsonProperty property = base.CreateProperty(field, memberSerialization);
					property.Readable = true;
					property.Writable = true;
					property.Ignored = false;
					properties.Add(property);
				}
			}
			return properties;
		}
	}
}
