/*
 * Describes a client both as JSON from the server and as a row in the local table Client_Index.
 * Scalar fields map straight to columns. Nested objects are stored as text in companion string
 * columns. The images and the derived initials are kept out of the table.
 */
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Member.Base.Api.Models.Serialize.Client
{
    [Table("Client_Index")]
    public class Index
    {
        /// <summary>
        /// The server id itself is the primary key, so saving a client whose id already exists
        /// targets that same row.
        /// </summary>
        [PrimaryKey] [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        [JsonProperty("email")] public string Email { get; set; }

        [JsonProperty("title")] public string Title { get; set; }

        [JsonProperty("phone_no")] public string PhoneNo { get; set; }

        [JsonProperty("mobile_no")] public string MobileNo { get; set; }

        [JsonProperty("work_no")] public string WorkNo { get; set; }

        [JsonProperty("sex")] public bool? Sex { get; set; }

        [JsonProperty("dob")] public string Dob { get; set; }

        [JsonProperty("town")] public string Town { get; set; }

        [JsonProperty("address_1")] public string Address1 { get; set; }

        [JsonProperty("address_2")] public string Address2 { get; set; }

        [JsonProperty("address_3")] public string Address3 { get; set; }

        [JsonProperty("disabled")] public bool Disabled { get; set; }

        [JsonProperty("disabled_until")] public DateTime? DisabledUntil { get; set; }

        [JsonProperty("disabled_description")] public string DisabledDescription { get; set; }

        [JsonProperty("alt_id")] public string AltId { get; set; }

        [JsonProperty("allocated_trainers")] public bool? AllocatedTrainers { get; set; }

        [JsonProperty("appointment_permission_code")]
        public string AppointmentPermissionCode { get; set; }
        
        [JsonProperty("disability_ids")]
        public string DisabilityIds { get; set; }

        [JsonProperty("nomical_user_id")] public string NomicalUserId { get; set; }

        [JsonProperty("access_pin")] public string AccessPin { get; set; }

        [JsonProperty("network_membership_number")]
        public string NetworkMembershipNumber { get; set; }

        [JsonProperty("deleted")] public string Deleted { get; set; }

        [JsonProperty("home_location_id")]
        public long HomeLocationId { get; set; }
        
        /// <summary>
        /// Not a column, so images are lost when a client is read back from SQLite;
        /// NullValueHandling.Include writes the key as null in serialized JSON when no image is
        /// set.
        /// </summary>
        [Ignore]
        [JsonProperty("image", NullValueHandling = NullValueHandling.Include)]
        public Attachment Image { get; set; }

        [Ignore] [JsonProperty("cover_photo", NullValueHandling = NullValueHandling.Include)] 
        public Attachment CoverPhoto { get; set; }
        /// <summary>
        /// TextBlob saves Country as text in CountryBlobbed and rebuilds it from that column when
        /// the extension's child-aware calls load the row; AllocatedTo and HashedPermissions below
        /// work the same way.
        /// </summary>
        [JsonProperty("country")] [TextBlob("CountryBlobbed")] public Country Country { get; set; }
        
        [JsonProperty("allocated_to")] [TextBlob("AllocatedToBlobbed")] public List<User.Lookup> AllocatedTo { get; set; }
        
        [JsonProperty("hashed_permissions")] [TextBlob("HashedPermissionsBlobbed")] public HashedPermissionsHash HashedPermissions { get; set; }

        /// <summary>
        /// Backing columns for the three blobbed properties; their names must match the TextBlob
        /// arguments above, so renaming one side alone breaks the link.
        /// </summary>
        public string CountryBlobbed { get; set; }
        public string AllocatedToBlobbed { get; set; }
        public string HashedPermissionsBlobbed { get; set; }
        
        
        /// <summary>
        /// Takes the first character of each space-separated word and skips empty pieces, e.g.
        /// "Mary  Ann Smith" gives "MAS"; a name made only of spaces gives an empty string.
        /// </summary>
        [Ignore]
        public string Initials { get { return String.Concat(Name.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).Select(x => x[0])); } }
        
        public class HashedPermissionsHash
        {
            [JsonProperty("book_for")]
            public List<long> BookFor { get; set; }
            
            [JsonProperty("email_redirection_for")]
            public List<long> EmailRedirectionFor { get; set; }
        }
    }
}
