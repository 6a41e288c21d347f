namespace Zenlano.Model.Facebook
{
    /// <summary>
    /// Facebook profile.
    /// </summary>
    public class FacebookProfile
    {
        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The picture.
        /// </summary>
        public Picture Picture { get; set; }

        /// <summary>
        /// The locale.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// The link.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// The cover.
        /// </summary>
        public Cover Cover { get; set; }

        /// <summary>
        /// The age range.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("age_range")]
        public AgeRange AgeRange { get; set; }

        /// <summary>
        /// The devices.
        /// </summary>
        public FacebookDevice[] Devices { get; set; }

        /// <summary>
        /// The first name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("first_name")]
        public string FirstName { get; set; }

        /// <summary>
        /// The last name.
        /// </summary>
		[Newtonsoft.Json.JsonProperty("last_name")]
        public string LastName { get; set; }

        /// <summary>
        /// The gender.
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// The verified.
        /// </summary>
        public bool IsVerified { get; set; }

        /// <summary>
        /// The identifier.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Both spellings are kept. Newtonsoft.Json matches names case-insensitively but prefers an
        /// exact match, so a JSON "email" fills this property. Whether "Email" is also set then
        /// depends on the serializer, so read both.
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// Check this alongside the lowercase email above; either one may be the one that is set.
        /// </summary>
        public string Email { get; set; }
    }

    /// <summary>
    /// Picture.
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// The data.
        /// </summary>
        public Data Data { get; set; }
    }

    /// <summary>
    /// Data.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// The silhouette.
        /// </summary>
        public bool IsSilhouette { get; set; }

        /// <summary>
        /// The URL.
        /// </summary>
		public string Url { get; set; }
    }

    /// <summary>
    /// Cover.
    /// </summary>
    public class Cover
    {
        /// <summary>
        /// The identifier.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The offset y.
        /// </summary>
        public int OffsetY { get; set; }

        /// <summary>
        /// The source.
        /// </summary>
        public string Source { get; set; }
    }

    /// <summary>
    /// Age range.
    /// </summary>
    public class AgeRange
    {
        /// <summary>
        /// The minimum.
        /// </summary>
        public int Min { get; set; }
    }

    /// <summary>
    /// Device.
    /// </summary>
    public class FacebookDevice
    {
        /// <summary>
        /// The os.
        /// </summary>
        public string Os { get; set; }
    }
}
