/*
 * Message pair for sending a user's client permissions. The request nests the user id and, under
 * hashed_permissions.client, two id lists named book_for and email_redirection_for. The response
 * returns the user in the Profile Form shape.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Profile;



namespace Member.Base.Api.Models.Profile.Permissions
{
    public class Request : RequestMessage
    {
        [JsonProperty("user")]
        public UserHash User { get; set; }

        public class UserHash
        {
            /// <summary>
            /// Id is nullable, so the request can be built without naming a user.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }

            [JsonProperty("hashed_permissions")]
            public HashedPermissionsHash HashedPermissions { get; set; }

            public class HashedPermissionsHash
            {
                [JsonProperty("client")]
                public ClientHash Client { get; set; }

                /// <summary>
                /// The JSON path for these lists is user, then hashed_permissions, then client.
                /// Renaming a JsonProperty at any level of the nesting changes the wire format.
                /// </summary>
                public class ClientHash
                {
                    /// <summary>
                    /// Booking frontend (optional)
                    /// </summary>
                    [JsonProperty("book_for")]
                    public List<long> BookFor { get; set; }

                    /// <summary>
                    /// Email redirection (optional)
                    /// </summary>
                    [JsonProperty("email_redirection_for")]
                    public List<long> EmailRedirectionFor { get; set; }
                }
            }
        }


    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// User settings (optional)
        /// </summary>
        [JsonProperty("user")]
        public Member.Base.Api.Models.Serialize.Profile.Form User { get; set; }
    }
}
