using Refit;

namespace GithubRepoRemover.Api
{
    // GitHub refuses requests without a User-Agent.
    [Headers("User-Agent: GithubRepoRemover")]
    internal interface IGithubClient
    {
        [Get("/user/repos")]
        Task<ApiResponse<IReadOnlyCollection<GithubRepositoryResponse>>> ListRepositoriesAsync_Internal([Authorize] string accessToken, string affiliation, [AliasAs("per_page")] int perPage, int page);

        [Get("/user")]
        Task<GithubAuthenticatedUserResponse> GetAuthenticatedUserAsync([Authorize] string accessToken);

        [Delete("/repos/{owner}/{repo}")]
        Task DeleteRepositoryAsync([Authorize] string accessToken, string owner, string repo);

        // Only owned repositories, since every delete goes to the logged-in user's login. Throws
        // ApiException on a failing status, like the other calls.
        async Task<(bool HasMore, IReadOnlyCollection<GithubRepositoryResponse> Repositories)> ListRepositoriesAsync(string accessToken, int perPage, int page)
        {
            var response = await ListRepositoriesAsync_Internal(accessToken, "owner", perPage, page);
            await response.EnsureSuccessStatusCodeAsync();
            var hasMore = response.Headers!.TryGetValues("Link", out var links) && links.Any(link => link.Contains("rel=\"next\""));
            return (hasMore, response.Content!);
        }
    }
}
