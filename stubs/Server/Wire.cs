// Stands in for the club back end's JSON encoding: the app's own model classes, read and written
// with Newtonsoft.Json in snake_case the way the app's ModernJsonClient writes and reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;
using App.Platform.Api.JsonConverters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Server
{
    public static class Wire
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new StoredOnly(),
            Converters = { new EnumNames(), new AttachmentUrls() }
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static T As<T>(this JToken token) => token.ToObject<T>(Serializer);

        public static JObject Json(this object value) => JObject.FromObject(value, Serializer);

        /// <summary>
        /// Properties without a setter are the app's computed ones (some need the running app), so
        /// they are left out.
        /// </summary>
        private sealed class StoredOnly : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(p => p.Writable).ToList();
            }
        }

        /// <summary>
        /// Attachments are read as the app reads them (the text it sent) and written as their URL,
        /// as the back end answers them.
        /// </summary>
        private sealed class AttachmentUrls : Attachment.Converter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Attachment)value).Url);
            }
        }

        /// <summary>
        /// Enums are read as the app reads them and written under their EnumMember value, else
        /// their name.
        /// </summary>
        private sealed class EnumNames : TolerantEnumConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var name = value.ToString();
                writer.WriteValue(value.GetType().GetField(name)?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? name);
            }
        }
    }
}
