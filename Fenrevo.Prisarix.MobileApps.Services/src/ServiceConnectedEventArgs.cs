/*
 * Carries the IBinder handed back when a bound service connects.
 */
using Android.OS;
using System;

namespace Fenrevo.Prisarix.MobileApps.Services
{
	public class ServiceConnectedEventArgs : EventArgs
	{
		public IBinder Binder { get; set; }
	}
}
