/*
 * Describes one confirmation step returned by the server and works out which kind of screen it is.
 * Two fields decide this: Type, a named string category, and ConfirmationType, a numeric-string
 * code that may be absent. ActualConfirmationType merges them into one value by a fixed priority
 * and falls back to Invalid.
 */
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Confirmation
{
    public class Index
    {
        [JsonProperty("id")] public long? Id { get; set; }
        [JsonProperty("type")] public TypeEnum Type { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("text")] public string Text { get; set; }
        [JsonProperty("access_pin")] public string AccessPin { get; set; }
        [JsonProperty("norm_set")] public Member.Base.Api.Models.Serialize.NormSet.Show NormSet { get; set; }
        [JsonProperty("confirmation_type")] public ConfirmationTypeEnum? ConfirmationType { get; set; }
        [JsonProperty("image_urls")] public string[] ImageUrls { get; set; }

        /// <summary>
        /// Result of the merge below; the getter never returns None, and the members after Invalid
        /// take the values 2 onward in declaration order.
        /// </summary>
        public enum ActualConfirmationTypeEnum
        {
            None = 0,
            Invalid = 1,
            TermsAndConditions,
            HealthCommitmentStatement,
            Induction,
            MemberPin,
            TemporaryPassword,
            HomeLocation,
            Questionnaire,
            ImageSlides
        }

        public enum TypeEnum
        {
            [EnumMember(Value = "none")] None,
            [EnumMember(Value = "club")] Club,
            [EnumMember(Value = "promo")] Promo,
            [EnumMember(Value = "temporary_password")] TemporaryPassword,
            [EnumMember(Value = "details")] Details,
            [EnumMember(Value = "use_of_cookies")] UseOfCookies,
            [EnumMember(Value = "terms_and_conditions")] TermsAndConditions,
            [EnumMember(Value = "home_location")] HomeLocation
        }

        /// <summary>
        /// The wire values are the strings "0" to "4", and each member's underlying number equals
        /// its string, e.g. Questionnaire is 3 both ways.
        /// </summary>
        public enum ConfirmationTypeEnum
        {
            [EnumMember(Value = "0")] Induction,

            [EnumMember(Value = "1")] MemberPin,

            [EnumMember(Value = "2")] HealthCommitmentStatement,

            [EnumMember(Value = "3")] Questionnaire,

            [EnumMember(Value = "4")] ImageSlides,
        }

        /// <summary>
        /// Not stored by SQLite. The checks run in a fixed order and the first match wins. A terms
        /// type beats any code. Then come the codes HealthCommitmentStatement, Induction,
        /// MemberPin, ImageSlides and Questionnaire, then the types TemporaryPassword and
        /// HomeLocation. E.g. type temporary_password with code "0" gives Induction, and type club
        /// with no code gives Invalid.
        /// </summary>
        [SQLite.Ignore]
        public ActualConfirmationTypeEnum ActualConfirmationType
        {
            get
            {
                if (Type == TypeEnum.TermsAndConditions) return ActualConfirmationTypeEnum.TermsAndConditions;
                if (ConfirmationType != null)
                {
                    if (ConfirmationType == ConfirmationTypeEnum.HealthCommitmentStatement)
                        return ActualConfirmationTypeEnum.HealthCommitmentStatement;
                }

                if (ConfirmationType != null)
                {
                    if (ConfirmationType == ConfirmationTypeEnum.Induction)
                        return ActualConfirmationTypeEnum.Induction;
                }

                if (ConfirmationType != null)
                {
                    if (ConfirmationType == ConfirmationTypeEnum.MemberPin) return ActualConfirmationTypeEnum.MemberPin;
                }

                if (ConfirmationType != null)
                {
                    if (ConfirmationType == ConfirmationTypeEnum.ImageSlides)
                        return ActualConfirmationTypeEnum.ImageSlides;
                }

                // Comparing a null ConfirmationType with a value yields false, so this check needs
                // no null guard like the ones above.
                if (ConfirmationType == ConfirmationTypeEnum.Questionnaire)
                    return ActualConfirmationTypeEnum.Questionnaire;

                if (Type == TypeEnum.TemporaryPassword) return ActualConfirmationTypeEnum.TemporaryPassword;

                if (Type == TypeEnum.HomeLocation) return ActualConfirmationTypeEnum.HomeLocation;

                return ActualConfirmationTypeEnum.Invalid;
            }
        }
    }
}
