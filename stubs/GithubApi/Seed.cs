namespace GithubApi
{
    // The stand-in's whole state, in memory: deletes remove from Repositories ("owner/name").
    public record Seed(List<Account> Accounts, List<string> Repositories);
}
