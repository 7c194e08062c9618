using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

/// <summary>
/// The validation-error fragment that the pages' text fields show as their Feedback, made once and
/// shared: each field renders it within its own validation.
/// </summary>
public class FeedbackFragmentCache
{
    public static readonly FeedbackFragmentCache Instance = new();

    public static RenderFragment ValidationErrorFragment;

    public void RenderValidationError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ValidationError>(0);
        builder.CloseComponent();
    }
}
