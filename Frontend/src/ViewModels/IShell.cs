/*
 * Marks the wizard's root: ShellViewModel, and ShellView that shows it.
 */
namespace Frontend.ViewModels
{
    public interface IShell
    {
    }
}
