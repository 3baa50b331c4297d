// Stands in for the club back end's answers that are not 200: a status code with the body the
// app's response models read (their error fields), and the error entries themselves.
using Brasalia.Core.Api.Models.Serialize.Error;

namespace Server
{
    public sealed class Reply
    {
        public int Code { get; }
        public object Body { get; }

        public Reply(int code, object body = null)
        {
            Code = code;
            Body = body;
        }

        public static Index Error(string on, Index.TypeEnum type) => new Index { On = on, Type = type };
    }
}
