using Newtonsoft.Json;
using System;

namespace App.Platform.Api.Fields
{
    public class Attachment
    {
        public string Uid
        {
            get { return uid; }
            set { uid = value; }
        }

        public Attachment()
        {
            // Each new instance gets a fresh GUID, so attachments built separately get distinct
            // part names unless Uid is set by hand.
            uid = Guid.NewGuid().ToString();
        }

        public bool HasFileAttached
        {
            // Both values must be non-empty. An attachment holding only a Url, as ReadJson
            // produces, counts as having no file.
            get { return (!string.IsNullOrEmpty(Path)) && (!string.IsNullOrEmpty(ContentType)); }
        }

        public bool Remove { get; set; }

        public string Url { get; set; }
        public string Path { get; set; }
        public string ContentType { get; set; }

        protected string uid;
        public class Converter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var attachment = value as Attachment;
                if (attachment != null)
                {
                    serializer.Serialize(writer, $"multipart://{attachment.Uid}");
                }
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var urlString = reader.Value as string;
                // A non-string token yields an attachment whose Url is null. Path and ContentType
                // stay unset either way.
                return new Attachment { Url = urlString };
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Attachment);
            }
        }
    }
}
