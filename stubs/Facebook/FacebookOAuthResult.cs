// Stand-in replacing the Facebook C# SDK's client: holds only what the app calls.
namespace Facebook
{
    /// <summary>What the OAuth redirect page carried: a token on success, a description on failure.</summary>
    public sealed class FacebookOAuthResult
    {
        internal FacebookOAuthResult(string accessToken, string errorDescription)
        {
            AccessToken = accessToken;
            ErrorDescription = errorDescription;
        }

        public bool IsSuccess { get { return AccessToken != null; } }
        public string AccessToken { get; private set; }
        public string ErrorDescription { get; private set; }
    }
}
