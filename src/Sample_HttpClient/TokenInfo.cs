/*
 * Holds the two login-reply fields that build the Authorization header.
 */
namespace HttpClient
{
    public class TokenInfo
    {
        public string token_type { get; set; }
        public string access_token { get; set; }

    }
}
