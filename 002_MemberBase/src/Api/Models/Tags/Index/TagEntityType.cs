namespace Member.Base.Api.Models.Tags.Index
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Lists the entity kinds a tag can belong to, each serialized under a lowercase name through
    /// EnumMember. Values are implicit, running from None at 0 to Occurrences at 12, so reordering
    /// members changes their numbers. Names with more than one word take underscores on the wire,
    /// for example ActivityCategories as activity_categories and ServicePackages as
    /// service_packages.
    /// </summary>
    public enum TagEntityType
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "workouts")]
        Workouts,
        [System.Runtime.Serialization.EnumMember(Value = "exercises")]
        Exercises,
        [System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [System.Runtime.Serialization.EnumMember(Value = "announcements")]
        Announcements,
        [System.Runtime.Serialization.EnumMember(Value = "locations")]
        Locations,
        [System.Runtime.Serialization.EnumMember(Value = "activity_categories")]
        ActivityCategories,
        [System.Runtime.Serialization.EnumMember(Value = "service_categories")]
        ServiceCategories,
        [System.Runtime.Serialization.EnumMember(Value = "services")]
        Services,
        [System.Runtime.Serialization.EnumMember(Value = "service_packages")]
        ServicePackages,
        [System.Runtime.Serialization.EnumMember(Value = "trainers")]
        Trainers,
        [System.Runtime.Serialization.EnumMember(Value = "clients")]
        Clients,
        [System.Runtime.Serialization.EnumMember(Value = "occurrences")]
        Occurrences,
    }
}
