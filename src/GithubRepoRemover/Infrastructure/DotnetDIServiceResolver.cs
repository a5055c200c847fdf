/*
 * Answers Spectre.Console.Cli's type lookups from the built provider; a null type throws
 * ArgumentNullException, and an unregistered type makes GetRequiredService throw.
 */
using Microsoft.Extensions.DependencyInjection;
using Spectre.Console.Cli;

namespace GithubRepoRemover.Infrastructure
{
    internal class DotnetDIServiceResolver(IServiceProvider serviceProvider) : ITypeResolver
    {
        private readonly IServiceProvider _serviceProvider = serviceProvider;

        public object Resolve(Type? type)
        {
            ArgumentNullException.ThrowIfNull(type);
            return _serviceProvider.GetRequiredService(type);
        }
    }
}
