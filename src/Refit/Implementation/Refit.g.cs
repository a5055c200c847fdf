#pragma warning disable
namespace Refit.Implementation
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Refit;
    #pragma warning disable
    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [global::GithubRepoRemoverRefitInternalGenerated.Preserve]
    [Obfuscation(Exclude=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class Generated
    {
        [ModuleInitializer]
        [DynamicDependency(DynamicallyAccessedMemberTypes.All, typeof(global::Refit.Implementation.Generated))]
        public static void Initialize()
        {
        }
        #pragma warning restore

        #pragma warning disable
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::GithubRepoRemoverRefitInternalGenerated.Preserve]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class GithubRepoRemoverApiIGithubClient
            : global::GithubRepoRemover.Api.IGithubClient
        {
            /// <inheritdoc />
            public GithubRepoRemoverApiIGithubClient(HttpClient client, IRequestBuilder requestBuilder)
            {
                this.Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            /// <inheritdoc />
            public async Task<ApiResponse<global::System.Collections.Generic.IReadOnlyCollection<global::GithubRepoRemover.Api.GithubRepositoryResponse>>> ListRepositoriesAsync_Internal(string accessToken, string affiliation, int perPage, int page)
            {
                var arguments = new object[] { accessToken, affiliation, perPage, page };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ListRepositoriesAsync_Internal", ______typeParameters, null);
                return await ((Task<ApiResponse<global::System.Collections.Generic.IReadOnlyCollection<global::GithubRepoRemover.Api.GithubRepositoryResponse>>>)______func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public async Task<global::GithubRepoRemover.Api.GithubAuthenticatedUserResponse> GetAuthenticatedUserAsync(string accessToken)
            {
                var arguments = new object[] { accessToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAuthenticatedUserAsync", ______typeParameters0, null);
                return await ((Task<global::GithubRepoRemover.Api.GithubAuthenticatedUserResponse>)______func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public async Task DeleteRepositoryAsync(string accessToken, string owner, string repo)
            {
                var arguments = new object[] { accessToken, owner, repo };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteRepositoryAsync", ______typeParameters1, null);
                await ((Task)______func(Client, arguments)).ConfigureAwait(false);
            }
            async Task<ApiResponse<global::System.Collections.Generic.IReadOnlyCollection<global::GithubRepoRemover.Api.GithubRepositoryResponse>>> global::GithubRepoRemover.Api.IGithubClient.ListRepositoriesAsync_Internal(string accessToken, string affiliation, int perPage, int page)
            {
                var arguments = new object[] { accessToken, affiliation, perPage, page };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ListRepositoriesAsync_Internal", ______typeParameters2, null);
                return await ((Task<ApiResponse<global::System.Collections.Generic.IReadOnlyCollection<global::GithubRepoRemover.Api.GithubRepositoryResponse>>>)______func(Client, arguments)).ConfigureAwait(false);
            }

            async Task<global::GithubRepoRemover.Api.GithubAuthenticatedUserResponse> global::GithubRepoRemover.Api.IGithubClient.GetAuthenticatedUserAsync(string accessToken)
            {
                var arguments = new object[] { accessToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetAuthenticatedUserAsync", ______typeParameters3, null);
                return await ((Task<global::GithubRepoRemover.Api.GithubAuthenticatedUserResponse>)______func(Client, arguments)).ConfigureAwait(false);
            }

            async Task global::GithubRepoRemover.Api.IGithubClient.DeleteRepositoryAsync(string accessToken, string owner, string repo)
            {
                var arguments = new object[] { accessToken, owner, repo };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteRepositoryAsync", ______typeParameters4, null);
                await ((Task)______func(Client, arguments)).ConfigureAwait(false);
            }
            private static readonly Type[] ______typeParameters = new Type[] { typeof(string), typeof(string), typeof(int), typeof(int) };
            private static readonly Type[] ______typeParameters0 = new Type[] { typeof(string) };
            private static readonly Type[] ______typeParameters1 = new Type[] { typeof(string), typeof(string), typeof(string) };
            private static readonly Type[] ______typeParameters2 = new Type[] { typeof(string), typeof(string), typeof(int), typeof(int) };
            private static readonly Type[] ______typeParameters3 = new Type[] { typeof(string) };
            private static readonly Type[] ______typeParameters4 = new Type[] { typeof(string), typeof(string), typeof(string) };
        }
    }
}
#pragma warning restore
