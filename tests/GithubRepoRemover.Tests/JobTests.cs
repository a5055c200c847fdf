using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GithubApi;
using Spectre.Console;
using Spectre.Console.Testing;
using Xunit;

// The runs share AnsiConsole.Console and GITHUB_API_URL.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GithubRepoRemover.Tests
{
    // Each test starts the program's own entry point, as a user would, against the GitHub stand-in.
    public class JobTests
    {
        /// <summary>
        /// Loaded by name once: every run invokes its entry point, and its file version builds the
        /// expected banner.
        /// </summary>
        private static readonly Assembly _program = Assembly.Load("GithubRepoRemover");

        // Spectre.Console.Cli writes its errors to the first AnsiConsole.Console it sees, so all runs share one.
        private static readonly TestConsole _console = new TestConsole().Interactive().Width(200);

        /// <summary>
        /// The static constructor sets the console before any test runs the program, so every run
        /// writes to _console and reads its queued keys.
        /// </summary>
        static JobTests() => AnsiConsole.Console = _console;

        [Fact]
        public async Task Help_lists_the_token_option_and_a_blank_token_is_refused_before_any_request()
        {
            var help = Run(["--help"]);
            Assert.Equal(0, help.ExitCode);
            Assert.Contains("-t, --token    The GitHub personal access token to authenticate with", help.Output);

            var (exitCode, output) = await RunAsync(NewSeed("octocat/a"), " ", _ => { });
            Assert.NotEqual(0, exitCode);
            Assert.Contains("GitHub personal access token can't be empty", output);
            Assert.DoesNotContain("Error while calling GitHub API", output);
        }

        [Fact]
        public async Task Lists_every_owned_repository_across_pages_sorted_after_the_banner()
        {
            // Seeded in reverse, so the alphabetically first repository comes on the second page.
            var seed = NewSeed([.. Enumerable.Range(0, 120).Select(i => $"octocat/repo-{119 - i:D3}"), "reader/aaa"]);
            var (exitCode, output) = await RunAsync(seed, "octocat-token", input => PickTwoAndAnswer(input, "n"));

            // The banner is rendered alone on a fresh console of the same width, using the loaded
            // assembly's file version, so the run's output must start with exactly that text.
            var banner = new TestConsole().Width(200);
            banner.Write(new FigletText($"GitHub Repo Remover v{FileVersionInfo.GetVersionInfo(_program.Location).FileVersion}").Centered());
            Assert.StartsWith(banner.Output, output);
            Assert.Contains("Select repositories to delete for user octocat:", output);
            // repo-000 was seeded last yet carries the cursor mark, so the program sorts what it
            // gathers. reader/aaa would sort first but is absent because only the caller's
            // repositories are listed.
            Assert.Contains("> [ ] octocat/repo-000", output);
            // The first Spacebar picks the entry under the cursor, repo-000, and that entry then
            // appears as a table row.
            Assert.Contains("│ octocat/repo-000 │", output);
            Assert.DoesNotContain("reader/aaa", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public async Task Deletes_the_picked_repositories_after_two_yes()
        {
            var seed = NewSeed("octocat/c", "octocat/a", "octocat/b");
            var (exitCode, output) = await RunAsync(seed, "octocat-token", input => PickTwoAndAnswer(input, "y", "y"));

            Assert.Equal(0, exitCode);
            // Sorted, the list is a, b, c. The two picks are a and b, and b is deleted second,
            // which leaves only c.
            Assert.Contains("[2 of 2] Deleting octocat/b...", output);
            Assert.Contains("Successfully deleted 2 repositories!", output);
            Assert.Equal(["octocat/c"], seed.Repositories);
        }

        [Fact]
        public async Task Declining_either_prompt_deletes_nothing()
        {
            foreach (string[] answers in new[] { new[] { "n" }, new[] { "y", "" } })
            {
                var seed = NewSeed("octocat/a", "octocat/b");
                var (exitCode, output) = await RunAsync(seed, "octocat-token", input => PickTwoAndAnswer(input, answers));

                Assert.Equal(0, exitCode);
                Assert.DoesNotContain("Deleting", output);
                Assert.Equal(["octocat/a", "octocat/b"], seed.Repositories);
            }
        }

        [Fact]
        public async Task Api_errors_end_the_run_with_their_message()
        {
            // The reader's token lacks the delete_repo scope.
            var seed = NewSeed("reader/a", "reader/b");
            var (exitCode, output) = await RunAsync(seed, "reader-token", input => PickTwoAndAnswer(input, "y", "y"));
            Assert.NotEqual(0, exitCode);
            Assert.Contains("Error while calling GitHub API; Access forbidden", output);

            // Enough budget for the user, the listing and one delete: the first delete stays done.
            seed = NewSeed("octocat/a", "octocat/b", "octocat/c");
            seed.Accounts[0].Budget = 3;
            (exitCode, output) = await RunAsync(seed, "octocat-token", input => PickTwoAndAnswer(input, "y", "y"));
            Assert.NotEqual(0, exitCode);
            Assert.Contains("Error while calling GitHub API; GitHub rate limit exceeded. Try again later", output);
            // With a budget of 3, the requests for /user, the single listing page and the delete
            // of octocat/a pass, and the delete of octocat/b gets 429.
            Assert.Equal(["octocat/b", "octocat/c"], seed.Repositories);

            // The listing reports a failing status too.
            seed.Accounts[0].Budget = 1;
            // The budget is set to 1, so /user passes and the listing request gets 429.
            Assert.Contains("GitHub rate limit exceeded", (await RunAsync(seed, "octocat-token", _ => { })).Output);

            // An unknown token gets 401 before any budget is spent, and no specific message is
            // mapped for it, so the generic status text appears.
            Assert.Contains("Error while calling GitHub API; Response status does not indicate success: Unauthorized Unauthorized", (await RunAsync(seed, "unknown", _ => { })).Output);

            // Starting and stopping a listener on port 0 yields a loopback port that was just free
            // and now has nothing listening, so the connection is refused.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            Environment.SetEnvironmentVariable("GITHUB_API_URL", $"http://{closed.LocalEndpoint}/");
            Assert.Contains("Error while calling GitHub API; Unhandled exception. Connection refused", Run(["--token", "octocat-token"]).Output);
        }

        private static Seed NewSeed(params string[] repositories) =>
            new([new("octocat", "octocat-token", ["repo", "delete_repo"]), new("reader", "reader-token", ["repo"])], [.. repositories]);

        /// <summary>
        /// Picks the entry under the cursor, moves down, picks the next one and confirms. Then each
        /// answer follows with Enter, one per confirmation prompt.
        /// </summary>
        private static void PickTwoAndAnswer(TestConsoleInput input, params string[] answers)
        {
            input.PushKey(ConsoleKey.Spacebar);
            input.PushKey(ConsoleKey.DownArrow);
            input.PushKey(ConsoleKey.Spacebar);
            input.PushKey(ConsoleKey.Enter);
            foreach (var answer in answers)
            {
                input.PushTextWithEnter(answer);
            }
        }

        private static async Task<(int ExitCode, string Output)> RunAsync(Seed seed, string token, Action<TestConsoleInput> answer)
        {
            await using var api = GithubApiStub.Create(seed, ["--urls", "http://127.0.0.1:0"]);
            await api.StartAsync();
            // Urls is read after StartAsync, so it holds the bound port, and the trailing slash
            // makes it a base address.
            Environment.SetEnvironmentVariable("GITHUB_API_URL", api.Urls.First() + "/");
            return Run(["--token", token], answer);
        }

        private static (int ExitCode, string Output) Run(string[] args, Action<TestConsoleInput>? answer = null)
        {
            // Output builds up across runs on the shared console, so this length marks where this
            // run's text begins.
            var start = _console.Output.Length;
            // Keys are queued first so that they are waiting when the program prompts.
            answer?.Invoke(_console.Input);
            // The arguments are passed as the entry point's single string-array parameter, and its
            // returned int is taken as the exit code.
            return ((int)_program.EntryPoint!.Invoke(null, [args])!, _console.Output[start..]);
        }
    }
}
