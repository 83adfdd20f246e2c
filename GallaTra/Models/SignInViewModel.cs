/*
 * Sign-in fields and a user profile; SignInViewModel has no access modifier, so it is internal to
 * this assembly, and the profile keeps the user type both as text and as a byte.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using GallaTra.Models;

namespace GallaTra.Models
{
    class SignInViewModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public byte UserType { get; set; }

        public bool RememberMe { get; set; }
    }

    public class UserDataViewModel
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string FullName { get; set; }
        public string UserType { get; set; }
        public byte UserTypeNum { get; set; }

        public string PicUrl { get; set; }
    }
}
