// Stand-in of the Android platform: the activity manager. Intent(Context, Type) names the class;
// starting it creates it on the main thread and runs the lifecycle in Android's order; Finish
// returns to the activity below, with the result of StartActivityForResult. Intents for other
// apps (browser, store, Waze, settings) are recorded; the camera writes a placeholder photo.
// Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Device
{
    public static class Activities
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Dictionary<Activity, (Activity caller, int requestCode)> callers = new Dictionary<Activity, (Activity, int)>();
        static readonly HashSet<Activity> stopped = new HashSet<Activity>();

        /// <summary>The activities from the bottom of the back stack to the top.</summary>
        public static IReadOnlyList<Activity> Stack { get { lock (stack) return stack.ToList(); } }

        public static Activity Current { get { lock (stack) return stack.LastOrDefault(); } }

        /// <summary>What intents for other apps asked for ("android.intent.action.VIEW https://..."), in order.</summary>
        public static List<string> ExternalIntents { get; } = new List<string>();

        /// <summary>The app's activity marked MainLauncher.</summary>
        public static Type MainLauncher(Assembly app) =>
            app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>Starts an activity as the launcher does, and waits until it is on the screen.</summary>
        public static Activity Launch(Type type)
        {
            MainThread.Invoke(() => Open(new Intent(Android.App.Application.Context, type), null, -1));
            return Current;
        }

        internal static void Start(Context from, Intent intent, int requestCode)
        {
            var type = intent.Component?.Type;
            if (type != null && typeof(Activity).IsAssignableFrom(type))
                MainThread.Post(() => Open(intent, from as Activity, requestCode));
            else
                MainThread.Post(() => External(intent, from as Activity, requestCode));
        }

        static void Open(Intent intent, Activity caller, int requestCode)
        {
            var previous = Current;
            if (previous != null && !stopped.Contains(previous)) previous.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.Component.Type);
            activity.Intent = intent;
            lock (stack) stack.Add(activity);
            if (caller != null && requestCode >= 0) callers[activity] = (caller, requestCode);
            activity.PerformCreate();
            // Finished in OnCreate: Android goes straight on to OnDestroy, without start, resume, pause or stop.
            if (activity.IsFinishing)
            {
                stopped.Add(activity);
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            bool clearTask = (intent.Flags & ActivityFlags.ClearTask) != 0;
            foreach (var below in Stack.Where(a => a != activity))
            {
                if (clearTask) Destroy(below);
                else Stop(below);
            }
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            MainThread.Post(() =>
            {
                if (activity.IsDestroyed) return;
                bool top = Current == activity;
                if (top && !stopped.Contains(activity)) activity.PerformPause();
                lock (stack) stack.Remove(activity);
                callers.TryGetValue(activity, out var caller);
                var next = Current;
                if (top && next != null)
                    Return(next, caller.caller == next ? caller.requestCode : -1, activity.ResultCode, activity.ResultData);
                Destroy(activity);
            });
        }

        /// <summary>The activity below comes back: restarted, given the result it asked for, resumed.</summary>
        static void Return(Activity next, int requestCode, Result result, Intent data)
        {
            if (stopped.Remove(next))
            {
                next.PerformRestart();
                next.PerformStart();
            }
            if (requestCode >= 0) next.PerformActivityResult(requestCode, result, data);
            next.PerformResume();
        }

        static void Stop(Activity activity)
        {
            if (stopped.Add(activity)) activity.PerformStop();
        }

        static void Destroy(Activity activity)
        {
            lock (stack) stack.Remove(activity);
            if (!stopped.Contains(activity)) activity.PerformPause();
            Stop(activity);
            activity.IsFinishing = true;
            activity.PerformDestroy();
            Fragments.DestroyAll(activity);
            activity.IsDestroyed = true;
            stopped.Remove(activity);
            callers.Remove(activity);
            Screen.CloseDialogsOf(activity);
        }

        /// <summary>An intent for another app: the camera takes a (blank) photo into the output file; others are recorded.</summary>
        static void External(Intent intent, Activity caller, int requestCode)
        {
            ExternalIntents.Add((intent.Action + " " + intent.Data).Trim());
            Screen.Record("intent", (intent.Action + " " + intent.Data).Trim());
            var result = Result.Canceled;
            if (intent.Action == Android.Provider.MediaStore.ActionImageCapture && intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
            {
                string path = output.Path;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, Camera.BlankJpeg);
                result = Result.Ok;
            }
            if (caller == null || requestCode < 0 || caller.IsDestroyed) return;
            caller.PerformPause();
            Stop(caller);
            Return(caller, requestCode, result, null);
        }

        internal static void Reset()
        {
            MainThread.Invoke(() => Stack.ToList().ForEach(Fragments.DestroyAll));
            lock (stack) stack.Clear();
            callers.Clear();
            stopped.Clear();
            ExternalIntents.Clear();
        }
    }
}
