/*
 * Puts a fragment into a container view of an activity through a support fragment manager
 * transaction, and rejects a null activity or fragment with ArgumentException.
 */
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using System;


namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public static class FragmentUtil
    {
        public static void AddFragment(AppCompatActivity context, Fragment fragment, int contentResorce)
        {
            if (context == null)
            {
                throw new ArgumentException("El contexto no puede estar vacio", nameof(context));
            }


            if (fragment == null)
            {
                throw new ArgumentException("El fragmento no puede estar vacio", nameof(fragment));
            }

            // Replace removes whatever fragment is already in the container. An already-added
            // fragment is skipped, and the transaction is then left uncommitted.
            var transaction = context.SupportFragmentManager.BeginTransaction();

            if (!fragment.IsAdded)
            {
                transaction.Replace(contentResorce, fragment).Commit();
            }
        }

    }
}
