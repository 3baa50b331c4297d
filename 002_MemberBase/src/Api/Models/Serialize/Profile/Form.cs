using System;
using System.Collections.Generic;
using System.ComponentModel;
using App.Platform.Api.Fields;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Profile
{
    /// <summary>
    /// The signed-in member's own profile, read and sent back whole on update. The top-level
    /// address fields are the billing address; ShippingAddress holds the shipping one.
    /// </summary>
    public class Form
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// True is male, false female, null not declared.
        /// </summary>
        [JsonProperty("sex")]
        public bool? Sex { get; set; }

        [JsonProperty("dob")]
        public DateTime? Dob { get; set; }

        [JsonProperty("mobile_no")]
        public string MobileNo { get; set; }

        [JsonProperty("phone_no")]
        public string PhoneNo { get; set; }

        [JsonProperty("work_no")]
        public string WorkNo { get; set; }

        [JsonProperty("address_1")]
        public string Address1 { get; set; }

        [JsonProperty("address_2")]
        public string Address2 { get; set; }

        [JsonProperty("address_3")]
        public string Address3 { get; set; }

        [JsonProperty("town")]
        public string Town { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("country_id")]
        public long? CountryId { get; set; }

        [JsonProperty("locale")]
        public string Locale { get; set; }

        [JsonProperty("image", NullValueHandling = NullValueHandling.Include)]
        public Attachment Image { get; set; }

        [JsonProperty("cover_photo", NullValueHandling = NullValueHandling.Include)]
        public Attachment CoverPhoto { get; set; }

        [JsonProperty("default_location_id")]
        public long? DefaultLocationId { get; set; }

        [JsonProperty("wallet_enabled")]
        public bool? WalletEnabled { get; set; }

        [JsonProperty("is_booking_banned")]
        public bool IsBookingBanned { get; set; }

        [JsonProperty("strike_out_till")]
        public DateTime? StrikeOutTill { get; set; }

        [JsonProperty("strike_count")]
        public long? StrikeCount { get; set; }

        [JsonProperty("credit_card")]
        public CreditCard.Index CreditCard { get; set; }

        [JsonProperty("gocardless_mandates")]
        public List<GocardlessMandate> GocardlessMandates { get; set; }

        /// <summary>
        /// Clients this member is linked to (family members and the like), each with its own
        /// permissions.
        /// </summary>
        [JsonProperty("linked_clients")]
        public List<Client.Index> LinkedClients { get; set; }

        [JsonProperty("hashed_permissions")]
        public Client.Index.HashedPermissionsHash HashedPermissions { get; set; }

        [JsonProperty("shipping_address")]
        public Address ShippingAddress { get; set; }

        /// <summary>
        /// Filled only in answers to an update that the server refused.
        /// </summary>
        [JsonProperty("errors")]
        public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }

        private Address _previousShippingAddress;

        /// <summary>
        /// True when the shipping address holds the same values as the billing address.
        /// </summary>
        [JsonIgnore]
        public bool IsBillingAsShipping => ShippingAddress != null && ShippingAddress.SameAs(BillingAddress());

        /// <summary>
        /// Gives a profile without a shipping address an empty one, so it can be edited.
        /// </summary>
        public void PopulateShippingAddress()
        {
            ShippingAddress = ShippingAddress ?? new Address();
        }

        /// <summary>
        /// Copies the billing address into the shipping address, keeping what was there so
        /// RestorePreviousShippingAddress can bring it back.
        /// </summary>
        public void SetBillingAddressAsShipping()
        {
            PopulateShippingAddress();
            _previousShippingAddress = ShippingAddress.Copy();
            ShippingAddress.CopyFrom(BillingAddress());
        }

        public void RestorePreviousShippingAddress()
        {
            if (_previousShippingAddress != null)
            {
                ShippingAddress.CopyFrom(_previousShippingAddress);
                _previousShippingAddress = null;
            }
        }

        private Address BillingAddress()
        {
            return new Address
            {
                Name = Name,
                Title = Title,
                MobileNo = MobileNo,
                Address1 = Address1,
                Address2 = Address2,
                Town = Town,
                Postcode = Postcode,
                CountryId = CountryId
            };
        }

        /// <summary>
        /// A direct debit mandate the member has already set up.
        /// </summary>
        public class GocardlessMandate
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("title")]
            public string Title { get; set; }
        }

        /// <summary>
        /// An address edited with the same fields as the billing part of the profile; copying
        /// into it tells the form bound to it.
        /// </summary>
        public class Address : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("title")]
            public string Title { get; set; }

            [JsonProperty("mobile_no")]
            public string MobileNo { get; set; }

            [JsonProperty("address_1")]
            public string Address1 { get; set; }

            [JsonProperty("address_2")]
            public string Address2 { get; set; }

            [JsonProperty("town")]
            public string Town { get; set; }

            [JsonProperty("postcode")]
            public string Postcode { get; set; }

            [JsonProperty("country_id")]
            public long? CountryId { get; set; }

            public Address Copy()
            {
                return (Address)MemberwiseClone();
            }

            public void CopyFrom(Address other)
            {
                Name = other.Name;
                Title = other.Title;
                MobileNo = other.MobileNo;
                Address1 = other.Address1;
                Address2 = other.Address2;
                Town = other.Town;
                Postcode = other.Postcode;
                CountryId = other.CountryId;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }

            public bool SameAs(Address other)
            {
                return Name == other.Name && Title == other.Title && MobileNo == other.MobileNo
                    && Address1 == other.Address1 && Address2 == other.Address2 && Town == other.Town
                    && Postcode == other.Postcode && CountryId == other.CountryId;
            }
        }
    }
}
