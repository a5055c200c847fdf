/*
 * Adapts Microsoft.Extensions.DependencyInjection to Spectre.Console.Cli's ITypeRegistrar.
 * Registrations go into the shared IServiceCollection, and Build turns that collection into a
 * provider wrapped in DotnetDIServiceResolver, so anything registered after Build is not visible
 * to that provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Spectre.Console.Cli;

namespace GithubRepoRemover.Infrastructure
{
    internal class DotnetDIServiceRegistrar(IServiceCollection services) : ITypeRegistrar
    {
        private readonly IServiceCollection _services = services;

        public ITypeResolver Build()
        {
            return new DotnetDIServiceResolver(_services.BuildServiceProvider());
        }

        public void Register(Type service, Type implementation)
        {
            _services.AddTransient(service, implementation);
        }

        public void RegisterInstance(Type service, object implementation)
        {
            _services.AddSingleton(service, implementation);
        }

        public void RegisterLazy(Type service, Func<object> factory)
        {
            ArgumentNullException.ThrowIfNull(factory);
            // Because the registration is transient, the factory runs again on every resolution.
            _services.AddTransient(service, provider => factory());
        }
    }
}
