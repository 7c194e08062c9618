// Stand-in for the framework's permission system: every policy name is a permission; grants are
// kept in memory per provider ("U" user, "C" client, ...) and key; the current user's permissions
// are the grants of provider "U" for the signed-in user's name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Authorization.Permissions
{
    /// <summary>The permissions that modules define.</summary>
    public class AbpPermissionOptions
    {
        /// <summary>
        /// The framework's options hold definition and value provider types, not a list of names;
        /// here a permission is just a dotted constant added through AddFromConstants.
        /// </summary>
        public List<string> Permissions { get; } = new();

        /// <summary>Adds the string constants of a permission-name class and its nested classes.</summary>
        public void AddFromConstants(Type permissionNames)
        {
            foreach (var field in permissionNames.GetFields(BindingFlags.Public | BindingFlags.Static)
                         .Where(f => f.IsLiteral && f.FieldType == typeof(string)))
            {
                var name = (string)field.GetRawConstantValue();
                if (name.Contains('.') && !Permissions.Contains(name))
                {
                    Permissions.Add(name);
                }
            }

            foreach (var nested in permissionNames.GetNestedTypes())
            {
                AddFromConstants(nested);
            }
        }
    }

    public class PermissionGrantStore
    {
        private readonly Dictionary<(string, string), HashSet<string>> _grants = new();

        public bool IsGranted(string providerName, string providerKey, string name)
        {
            lock (_grants)
            {
                return _grants.TryGetValue((providerName, providerKey), out var names) && names.Contains(name);
            }
        }

        public void Set(string providerName, string providerKey, string name, bool isGranted)
        {
            lock (_grants)
            {
                if (!_grants.TryGetValue((providerName, providerKey), out var names))
                {
                    _grants[(providerName, providerKey)] = names = new HashSet<string>();
                }

                if (isGranted)
                {
                    names.Add(name);
                }
                else
                {
                    names.Remove(name);
                }
            }
        }
    }

    public interface IPermissionChecker
    {
        Task<bool> IsGrantedAsync(string name);

        Task<bool> IsGrantedAsync(ClaimsPrincipal user, string name);
    }

    public class PermissionChecker : IPermissionChecker
    {
        public const string UserProviderName = "U";

        private readonly PermissionGrantStore _store;
        private readonly IServiceProvider _serviceProvider;

        public PermissionChecker(PermissionGrantStore store, IServiceProvider serviceProvider)
        {
            _store = store;
            _serviceProvider = serviceProvider;
        }

        public async Task<bool> IsGrantedAsync(string name)
        {
            var authenticationStateProvider = _serviceProvider.GetService<AuthenticationStateProvider>();
            var user = authenticationStateProvider == null
                ? null
                : (await authenticationStateProvider.GetAuthenticationStateAsync()).User;
            return await IsGrantedAsync(user, name);
        }

        public Task<bool> IsGrantedAsync(ClaimsPrincipal user, string name)
        {
            // User grants here are keyed by Identity.Name; the framework's user permission
            // provider keys them by the user id claim.
            return Task.FromResult(user?.Identity?.IsAuthenticated == true &&
                                   _store.IsGranted(UserProviderName, user.Identity.Name, name));
        }
    }

    public class PermissionRequirement : IAuthorizationRequirement
    {
        public PermissionRequirement(string permissionName)
        {
            PermissionName = permissionName;
        }

        public string PermissionName { get; }
    }

    public class PermissionRequirementHandler : AuthorizationHandler<PermissionRequirement>
    {
        private readonly IPermissionChecker _permissionChecker;

        public PermissionRequirementHandler(IPermissionChecker permissionChecker)
        {
            _permissionChecker = permissionChecker;
        }

        protected override async Task HandleRequirementAsync(AuthorizationHandlerContext context, PermissionRequirement requirement)
        {
            if (await _permissionChecker.IsGrantedAsync(context.User, requirement.PermissionName))
            {
                context.Succeed(requirement);
            }
        }
    }

    /// <summary>Makes a policy of every name that no other policy has.</summary>
    public class PermissionPolicyProvider : DefaultAuthorizationPolicyProvider
    {
        public PermissionPolicyProvider(IOptions<AuthorizationOptions> options)
            : base(options)
        {
        }

        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
        {
            // The framework's provider makes a policy only for a defined permission name and
            // returns null otherwise; here every unknown name becomes a permission policy.
            return await base.GetPolicyAsync(policyName) ?? new AuthorizationPolicyBuilder()
                .AddRequirements(new PermissionRequirement(policyName))
                .Build();
        }
    }
}

namespace Microsoft.AspNetCore.Authorization
{
    using Volo.Abp.Authorization.Permissions;

    public static class AbpAuthorizationServiceExtensions
    {
        /// <summary>Whether the current user has the permission (policy) name.</summary>
        public static Task<bool> IsGrantedAsync(this IAuthorizationService authorizationService, string policyName)
        {
            // The framework's extension evaluates the named policy for the current principal. This
            // one casts to AbpAuthorizationService and asks only the permission checker, so other
            // registered policies are never consulted, and any other service type throws
            // InvalidCastException.
            return ((AbpAuthorizationService)authorizationService).IsGrantedAsync(policyName);
        }
    }

    /// <summary>The authorization service that also knows the current user.</summary>
    public class AbpAuthorizationService : DefaultAuthorizationService
    {
        private readonly IPermissionChecker _permissionChecker;

        public AbpAuthorizationService(
            IAuthorizationPolicyProvider policyProvider,
            IAuthorizationHandlerProvider handlers,
            Microsoft.Extensions.Logging.ILogger<DefaultAuthorizationService> logger,
            IAuthorizationHandlerContextFactory contextFactory,
            IAuthorizationEvaluator evaluator,
            IOptions<AuthorizationOptions> options,
            IPermissionChecker permissionChecker)
            : base(policyProvider, handlers, logger, contextFactory, evaluator, options)
        {
            _permissionChecker = permissionChecker;
        }

        public Task<bool> IsGrantedAsync(string policyName) => _permissionChecker.IsGrantedAsync(policyName);
    }
}
