// Stand-in for the JsonFx.Json plug-in: JsonReader, JsonWriter and JsonName, handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum)]
    public class JsonNameAttribute : Attribute
    {
        public JsonNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonFxContract.ReadSettings);
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxContract.WriteSettings);
        }
    }

    // Maps public instance fields (inherited too) and read-write properties; get-only properties are skipped.
    internal class JsonFxContract : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings WriteSettings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract(),
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        };

        // A JSON null leaves the member's default (so null into an int is no error); unknown names are skipped.
        internal static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
        {
            ContractResolver = WriteSettings.ContractResolver,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var members = new List<MemberInfo>();
            foreach (FieldInfo field in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                members.Add(field);
            }
            foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null && property.GetSetMethod() != null)
                {
                    members.Add(property);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>();
            if (name != null && !string.IsNullOrEmpty(name.Name))
            {
                property.PropertyName = name.Name;
            }
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }
}
