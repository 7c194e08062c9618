namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

/// <summary>A value that an event handler may replace, or cancel the event for.</summary>
public class CancelEventArgs<T>
{
    public T CancelValue { get; init; }

    public T Value { get; set; }

    public bool Cancel { get; set; }
}
