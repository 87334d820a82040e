/*
 * A callback contract that lets a fragment report its own creation to a listener.
 */
using AndroidX.Fragment.App;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl
{
    interface IFragmentListener
    {
        void OnFragmentCreated(Fragment sender);
    }
}
