/*
 * The busy indicator that the start page shows while detection runs; SpinnerView draws it.
 */
namespace Frontend.ViewModels
{
    public sealed class SpinnerViewModel
    {
    }
}
