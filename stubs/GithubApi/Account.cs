namespace GithubApi
{
    // Budget is the number of requests left before every further one gets 429; null is unlimited.
    public record Account(string Login, string Token, string[] Scopes)
    {
        public int? Budget { get; set; }
    }
}
