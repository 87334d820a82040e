// Stand-in of the Android platform (Android.Hardware sensors): not the real Android API.
// The device's orientation sensor reports the course of each GPS fix that has one, as heading.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware
{
    public class SensorManager : Java.Lang.Object
    {
        static readonly List<(ISensorEventListener Listener, Sensor Sensor)> listeners = new List<(ISensorEventListener, Sensor)>();

        static SensorManager()
        {
            Device.State.GpsFixChanged += () =>
            {
                var course = Device.State.GpsCourse;
                if (course == null) return;
                List<(ISensorEventListener Listener, Sensor Sensor)> targets;
                lock (listeners) targets = new List<(ISensorEventListener, Sensor)>(listeners);
                foreach (var target in targets)
                {
                    var e = new SensorEvent(target.Sensor, new List<float> { (float)course.Value, 0, 0 });
                    Device.MainThread.Post(() => target.Listener.OnSensorChanged(e));
                }
            };
        }

        internal SensorManager()
        {
        }

        /// <summary>
        /// Only the orientation type gives a sensor; any other type gives null, as Android does for
        /// a sensor the device lacks.
        /// </summary>
        public Sensor GetDefaultSensor(SensorType type) => type == SensorType.Orientation ? new Sensor(type) : null;

        /// <summary>
        /// The sampling period is ignored. Events come only from GPS fixes that carry a course, and
        /// their second and third values are always 0.
        /// </summary>
        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriod)
        {
            if (sensor == null) return false;
            lock (listeners) listeners.Add((listener, sensor));
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (listeners) listeners.RemoveAll(l => l.Listener == listener);
        }

        internal static void Reset()
        {
            lock (listeners) listeners.Clear();
        }
    }

    public class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; }
    }

    public class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, IList<float> values)
        {
            Sensor = sensor;
            Values = values;
        }

        public Sensor Sensor { get; }

        public IList<float> Values { get; }
    }

    public interface ISensorEventListener : IJavaObject
    {
        void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy);

        void OnSensorChanged(SensorEvent e);
    }

    public enum SensorType
    {
        Orientation = 3
    }

    public enum SensorDelay
    {
        Game = 1
    }

    public enum SensorStatus
    {
        Unreliable = 0,
        AccuracyHigh = 3
    }
}
