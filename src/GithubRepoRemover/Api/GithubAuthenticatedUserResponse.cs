using System.Text.Json.Serialization;

namespace GithubRepoRemover.Api
{
    // The login, not GitHub's display name (which may be null), is the owner segment of every delete.
    internal record GithubAuthenticatedUserResponse([property: JsonPropertyName("login")] string Name);
}
