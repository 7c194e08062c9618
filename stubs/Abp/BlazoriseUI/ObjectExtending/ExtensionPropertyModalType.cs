// Stand-in for the framework's kinds of modal that show extension properties.
namespace Volo.Abp.BlazoriseUI.Components.ObjectExtending;

public enum ExtensionPropertyModalType
{
    CreateModal,
    EditModal
}
