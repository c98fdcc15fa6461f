using ModularSystem.Core;

namespace App.Model
{
    /// <summary>
    /// Strings start empty and Name starts as a new instance, so a new User has no null members.
    /// </summary>
    public class User
    {
        /// <summary>
        /// User identifier.
        /// </summary>
        public string Id { get; set; }="";

        /// <summary>
        /// User's username.
        /// </summary>
        public string Username { get; set; }="";

        /// <summary>
        /// User's name data.
        /// </summary>
        public PersonName Name { get; set; } = new PersonName();

        /// <summary>
        /// User's email address.
        /// </summary>
        public string Email { get; set; }="";
    }
}
