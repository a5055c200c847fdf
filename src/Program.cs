/*
 * Registers a Refit-generated IGithubClient whose base address comes from GITHUB_API_URL, or the
 * public GitHub API when that is unset, then runs DeleteReposCommand as the default command and
 * returns its exit code.
 */
using Microsoft.Extensions.DependencyInjection;
using Refit;
using GithubRepoRemover.Api;
using Spectre.Console.Cli;
using GithubRepoRemover.Command;
using GithubRepoRemover.Infrastructure;

internal class Program
{
    private static int Main(string[] args)
    {
        var services = new ServiceCollection();
        services.AddRefitClient<IGithubClient>()
            .ConfigureHttpClient(c => c.BaseAddress = new Uri(Environment.GetEnvironmentVariable("GITHUB_API_URL") ?? "https://api.github.com/"));

        var registrar = new DotnetDIServiceRegistrar(services);
        var app = new CommandApp<DeleteReposCommand>(registrar);
        return app.Run(args);
    }
}
