/*
 * Maps one repository from GitHub's listing JSON, taking full_name and name.
 */
using System.Text.Json.Serialization;

namespace GithubRepoRemover.Api
{
    internal record GithubRepositoryResponse(
        [property: JsonPropertyName("full_name")] string FullName,
        [property: JsonPropertyName("name")] string ShortName);
}
