/*
 * Data holder for a login attempt: success flag, user id, name, email, image URL and the
 * SsoWasNotSupported flag.
 */
namespace Shared.Services.Models {

    public class LoginResult {

        public bool Success { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string ImageUrl { get; set; }

        public bool SsoWasNotSupported { get; set; }

    }
}
