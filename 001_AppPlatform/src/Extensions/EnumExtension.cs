/*
 * Converts enum values to and from the string in each member's EnumMember attribute by reading the
 * enum's fields through reflection.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace App.Platform.Extensions {
    public static class EnumExtension {

        public static string ToEnumString<T>(this T type) where T : Enum {
            var enumType = typeof(T);
            var name = Enum.GetName(enumType, type);
            // Single() throws unless the member has exactly one EnumMember attribute, and a value
            // that names no member leaves name null, so GetField throws.
            return ((EnumMemberAttribute[])enumType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true)).Single().Value;
        }

        public static T ToEnum<T>(string str) {
            var type = typeof(T);

            foreach (var name in Enum.GetNames(type))
            {
                if (((EnumMemberAttribute[])type.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true)).Single().Value == str)
                    return (T)Enum.Parse(type, name);
            }

            // When no member's attribute matches, default(T) is returned, which for an enum is the
            // value 0.
            return default;
        }
    }
}
