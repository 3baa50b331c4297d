/*
 * Reads and writes enum values without failing on unknown input. ReadJson maps a string to a
 * member by name or by EnumMember value, ignoring case, and maps an integer to a defined value.
 * Anything else falls back to null for nullable enums, or to a default member otherwise. WriteJson
 * emits the EnumMember value where one is present, so a value it writes is matched again on
 * reading.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace App.Platform.Api.JsonConverters
{
    public class TolerantEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Nullable enums are accepted too, so a property of type Status? also goes through
            // this converter.
            Type type = IsNullableType(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;
            return type.IsEnum;
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            bool isNullable = IsNullableType(objectType);
            Type t = isNullable ? Nullable.GetUnderlyingType(objectType) : objectType;
            string[] names = Enum.GetNames(t);

            if (reader.TokenType == JsonToken.String)
            {
                string enumText = reader.Value?.ToString();
                if (!String.IsNullOrEmpty(enumText))
                {
                    // Names are tried first, ignoring case: with members Active and Closed, the
                    // text "active" returns Active.
                    string match = names
                        .FirstOrDefault(n => String.Equals(n, enumText, StringComparison.OrdinalIgnoreCase));

                    if (match != null)
                    {
                        return Enum.Parse(t, match);
                    }

                    // When no name matches, the text is compared with each member's EnumMember
                    // value. So "in_progress" finds a member marked with that value even though
                    // its name differs.
                    var enumMatch = t.GetMembers()
                        .FirstOrDefault(x => x.GetCustomAttributes(false).OfType<EnumMemberAttribute>()
                            .FirstOrDefault(n => string.Equals(n.Value, enumText, StringComparison.OrdinalIgnoreCase)) != null
                        );

                    if (enumMatch != default)
                    {
                        return Enum.Parse(t, enumMatch.Name);
                    }
                }
            }
            else if (reader.TokenType == JsonToken.Integer)
            {
                // An integer is accepted only if it equals a defined value. With values 0 and 1,
                // the number 7 falls through to the default below.
                var enumValue = Convert.ToInt32(reader.Value);
                int[] values = (int[])Enum.GetValues(t);
                if (values.Contains(enumValue))
                {
                    return Enum.Parse(t, enumValue.ToString());
                }
            }
            // Reached for unmatched text, empty strings, undefined numbers and other token types
            // such as null. A non-nullable target gets the member named None in any case, or else
            // the first name from Enum.GetNames, which orders names by value. A nullable target
            // gets null.
            if (!isNullable)
            {
                string match = names
                    .FirstOrDefault(n => String.Equals(n, "None", StringComparison.OrdinalIgnoreCase));
                if (match == null)
                {
                    // Just return the first
                    match = names.First();
                }
                return Enum.Parse(t, match);
            }
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Non-enum values are written as their ToString text.
            string text = value.ToString();
            if (value is Enum)
            {
                Type valueType = value.GetType();
                Type t = (IsNullableType(valueType) ? Nullable.GetUnderlyingType(valueType) : valueType);
                if (t != null)
                {
                    // A combined flags value has no single member with that text, so GetMember
                    // finds nothing and the plain ToString text is written.
                    MemberInfo[] memInfo = t.GetMember(((Enum)value).ToString());
                    if (memInfo.Length > 0)
                    {
                        var enumMember = memInfo[0].GetCustomAttributes(false).OfType<EnumMemberAttribute>().FirstOrDefault();
                        // A member without EnumMember is written as its name.
                        text = enumMember?.Value ?? text;
                    }
                }
            }
            writer.WriteValue(text);
        }

        private bool IsNullableType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
