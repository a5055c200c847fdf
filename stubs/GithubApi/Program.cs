// A local stand-in for the GitHub REST API, for running and testing GithubRepoRemover without network.
// dotnet run --project stubs/GithubApi -- --urls http://127.0.0.1:5080 <seed file>
using System.Text.Json;
using GithubApi;

var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(args[^1]), JsonSerializerOptions.Web)!;
GithubApiStub.Create(seed, args[..^1]).Run();
