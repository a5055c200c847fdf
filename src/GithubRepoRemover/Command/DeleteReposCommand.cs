/*
 * Runs an interactive console flow that deletes GitHub repositories: it reads the authenticated
 * user, pages through the repository list, lets the user multi-select names, shows them in a table
 * and asks twice for confirmation before deleting each one in turn. Every API call goes through
 * ExecuteGithubCallWithErrorHandling, so any failure becomes a plain Exception with a
 * GitHub-specific message and ends the command. The token from Settings is passed to each client
 * call, and the only other state is the injected client.
 */
using System.ComponentModel;
using GithubRepoRemover.Api;
using Spectre.Console;
using Spectre.Console.Cli;
using Refit;
using System.Net;

namespace GithubRepoRemover.Command
{
    internal class DeleteReposCommand(IGithubClient githubClient) : AsyncCommand<DeleteReposCommand.Settings>
    {
        private readonly IGithubClient _githubClient = githubClient;

        public class Settings : CommandSettings
        {
            [CommandOption("-t|--token")]
            [Description("The GitHub personal access token to authenticate with")]
            public string Token { get; set; } = string.Empty;

            /// <summary>
            /// Runs before ExecuteAsync, so a null, empty or whitespace token stops the command
            /// before any API call.
            /// </summary>
            public override ValidationResult Validate()
            {
                if (string.IsNullOrWhiteSpace(Token))
                {
                    return ValidationResult.Error("GitHub personal access token can't be empty");
                }

                return ValidationResult.Success();
            }
        }

        public async override Task<int> ExecuteAsync(CommandContext context, Settings settings)
        {
            AnsiConsole.Write(
                new FigletText($"GitHub Repo Remover v{ThisAssembly.AssemblyFileVersion}")
                    .Centered()
                    .Color(Color.Red));

            // Reading the user first makes a bad token fail before any listing; the user's Name is
            // later used in the prompt title and as the owner in each delete call.
            GithubAuthenticatedUserResponse authenticatedUser = await AnsiConsole.Status()
                .Spinner(Spinner.Known.Aesthetic)
                .StartAsync("Reading logged in user...", async ctx => await ExecuteGithubCallWithErrorHandling(() => _githubClient.GetAuthenticatedUserAsync(settings.Token)));

            IReadOnlyCollection<GithubRepositoryResponse> repositories = await AnsiConsole.Status()
                .Spinner(Spinner.Known.Aesthetic)
                .StartAsync("Reading your repositories...", async ctx => await GetAllRepositoriesAsync(settings.Token));

            // Choices are FullName strings, so the selection is mapped back to response objects
            // below.
            List<string> repositoryNamesToDelete = AnsiConsole.Prompt(
                new MultiSelectionPrompt<string>()
                    .Title($"Select [red]repositories to delete[/] for user [bold]{authenticatedUser.Name}[/]:")
                    .Required()
                    .PageSize(10)
                    .MoreChoicesText("[grey](Move up and down to reveal more)[/]")
                    .InstructionsText("[grey](Press [blue]<space>[/] to toggle a repository, [green]<enter>[/] to accept[/], [red]ctrl + c[/] to quit)")
                    .WrapAround(true)
                    .AddChoices(repositories.Select(x => x.FullName)));

            // Exits with code 0 and deletes nothing when the selection is empty.
            if (repositoryNamesToDelete.Count < 1)
            {
                return 0;
            }

            AnsiConsole.WriteLine("You selected the following repositories:");
            var repositoryTable = new Table();
            repositoryTable.AddColumn("Name");
            var selectedRepos = new List<GithubRepositoryResponse>();

            foreach (string repositoryName in repositoryNamesToDelete)
            {
                // A match always exists because every choice came from this same collection; with
                // duplicate names, First takes the earliest.
                var repo = repositories.First(x => x.FullName == repositoryName);
                selectedRepos.Add(repo);
                repositoryTable.AddRow(repo.FullName);
            }

            AnsiConsole.Write(repositoryTable);

            // Two separate prompts, each shown as y/n and defaulting to no, so pressing enter at
            // either one cancels with exit code 0.
            if(AnsiConsole.Prompt(
                new TextPrompt<bool>("These repositories will be [bold red]permanently deleted[/]. Are you sure you want to continue?")
                    .AddChoice(true)
                    .AddChoice(false)
                    .DefaultValue(false)
                    .WithConverter(choice => choice ? "y" : "n")) == false)
            {
                return 0;
            }

            if (AnsiConsole.Prompt(
                new TextPrompt<bool>("[bold]Are you sure?[/]")
                    .AddChoice(true)
                    .AddChoice(false)
                    .DefaultValue(false)
                    .WithConverter(choice => choice ? "y" : "n")) == false)
            {
                return 0;
            }

            // currentItem is post-incremented inside the status text, so three repositories show
            // [1 of 3], [2 of 3], [3 of 3]; doubled brackets escape Spectre markup.
            var currentItem = 1;
            var maxItems = selectedRepos.Count;

            foreach (var selectedRepo in selectedRepos)
            {
                // Deletes run one at a time, so the first failed delete throws out of the loop and
                // leaves the remaining repositories untouched.
                await AnsiConsole.Status()
                    .Spinner(Spinner.Known.Aesthetic)
                    .StartAsync($"[[{currentItem++} of {maxItems}]] Deleting [bold]{selectedRepo.FullName}[/]...", async ctx => 
                    {
                        await ExecuteGithubCallWithErrorHandling(async () => 
                        {
                            // Returning true only fits the wrapper's Task<TResult> signature.
                            await _githubClient.DeleteRepositoryAsync(settings.Token, authenticatedUser.Name, selectedRepo.ShortName);
                            return true;
                        });
                        await Task.Delay(275);
                    });
            }

            // Reached only if every delete completed without throwing, so maxItems is the number
            // deleted.
            AnsiConsole.MarkupLineInterpolated($"[bold green]Successfully deleted {maxItems} repositories![/]");
            
            return 0;
        }

        private async Task<IReadOnlyCollection<GithubRepositoryResponse>> GetAllRepositoriesAsync(string token)
        {
            List<GithubRepositoryResponse> results = new List<GithubRepositoryResponse>();
            var hasMore = true;
            var page = 1;
            // page++ requests page 1 first, then 2, 3 and so on, at up to 100 per page, until the
            // client reports HasMore false.
            while (hasMore)
            {
                (bool HasMore, IReadOnlyCollection<GithubRepositoryResponse> Repositories) repositories = await ExecuteGithubCallWithErrorHandling(() => _githubClient.ListRepositoriesAsync(token, 100, page++));

                hasMore = repositories.HasMore;
                results.AddRange(repositories.Repositories);                
                if (hasMore)
                {
                    // The 500 ms pause falls only between page requests, not after the last page.
                    await Task.Delay(500);
                }
            }

            return results.OrderBy(x => x.FullName).ToList();
        }

        /// <summary>
        /// Turns every failure into a plain Exception: 403 and 429 responses get their own
        /// messages, other ApiException statuses report code and reason phrase, and any other
        /// exception has its message appended.
        /// </summary>
        private static async Task<TResult> ExecuteGithubCallWithErrorHandling<TResult>(Func<Task<TResult>> func)
        {
            try
            {
                return await func();
            }
            catch (ApiException apiException)
            {
                if (apiException.StatusCode == HttpStatusCode.Forbidden)
                {

                    throw new Exception("Error while calling GitHub API; Access forbidden", apiException);
                }

                if (apiException.StatusCode == HttpStatusCode.TooManyRequests)
                {
                    throw new Exception("Error while calling GitHub API; GitHub rate limit exceeded. Try again later", apiException);
                }

                throw new Exception($"Error while calling GitHub API; Response status does not indicate success: {apiException.StatusCode} {apiException.ReasonPhrase}", apiException);
            }
            catch(Exception ex)
            {
                // Exceptions thrown by the ApiException handler above are not caught by this
                // sibling handler, so only non-ApiException failures end up here.
                throw new Exception("Error while calling GitHub API; Unhandled exception. " + ex.Message, ex);
            }
        }
    }
}
