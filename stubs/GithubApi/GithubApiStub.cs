// A local stand-in for the GitHub REST API: the three calls GithubRepoRemover makes, computed from a seed.
using Microsoft.AspNetCore.Mvc;

namespace GithubApi
{
    public static class GithubApiStub
    {
        public static WebApplication Create(Seed seed, string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();

            app.Use(async (context, next) =>
            {
                if (string.IsNullOrEmpty(context.Request.Headers.UserAgent))
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    return;
                }

                var authorization = context.Request.Headers.Authorization.ToString();
                var account = seed.Accounts.FirstOrDefault(a => authorization == $"Bearer {a.Token}");
                if (account == null)
                {
                    await Results.Json(new { message = "Bad credentials" }, statusCode: StatusCodes.Status401Unauthorized).ExecuteAsync(context);
                    return;
                }

                // A null budget stays null and never runs out.
                if (account.Budget-- <= 0)
                {
                    await Results.Json(new { message = "API rate limit exceeded" }, statusCode: StatusCodes.Status429TooManyRequests).ExecuteAsync(context);
                    return;
                }

                context.Items[nameof(Account)] = account;
                await next();
            });

            app.MapGet("/user", (HttpContext context) => new { login = Caller(context).Login });

            // Seed order, not GitHub's full_name sort, so that a client relying on the order shows.
            app.MapGet("/user/repos", (HttpContext context, [FromQuery(Name = "per_page")] int? perPage, int? page) =>
            {
                // The affiliation query is ignored and only repositories under the caller's login
                // are listed, whereas GitHub by default also lists collaborator and organization
                // repositories.
                var owned = seed.Repositories.Where(r => r.StartsWith(Caller(context).Login + "/")).ToList();
                var size = Math.Min(perPage ?? 30, 100);
                var number = page ?? 1;
                var last = Math.Max(1, (owned.Count + size - 1) / size);
                var query = string.Concat(context.Request.Query.Where(q => q.Key != "page").Select(q => $"{q.Key}={q.Value}&"));
                string Link(int target, string rel) => $"<{context.Request.Scheme}://{context.Request.Host}{context.Request.Path}?{query}page={target}>; rel=\"{rel}\"";
                if (number < last)
                {
                    // Only next and last links are sent, whereas GitHub also sends prev and first
                    // links on later pages.
                    context.Response.Headers.Link = $"{Link(number + 1, "next")}, {Link(last, "last")}";
                }

                return owned.Skip((number - 1) * size).Take(size).Select(r => new { name = r[(r.IndexOf('/') + 1)..], full_name = r });
            });

            app.MapDelete("/repos/{owner}/{repo}", (HttpContext context, string owner, string repo) =>
            {
                var account = Caller(context);
                var fullName = $"{owner}/{repo}";
                if (!seed.Repositories.Contains(fullName))
                {
                    return Results.Json(new { message = "Not Found" }, statusCode: StatusCodes.Status404NotFound);
                }

                // Only the login owner may delete here, whereas GitHub also lets organization
                // owners delete.
                if (owner != account.Login || !account.Scopes.Contains("delete_repo"))
                {
                    return Results.Json(new { message = "Must have admin rights to Repository." }, statusCode: StatusCodes.Status403Forbidden);
                }

                seed.Repositories.Remove(fullName);
                return Results.NoContent();
            });

            return app;
        }

        private static Account Caller(HttpContext context) => (Account)context.Items[nameof(Account)]!;
    }
}
