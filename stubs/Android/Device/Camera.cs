// Stand-in of the Android platform: the camera app's photo, a blank 8 x 8 JPEG. Not part of the real Android API.
namespace Device
{
    static class Camera
    {
        internal static readonly byte[] BlankJpeg = System.Convert.FromBase64String(
            "/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAAIAAgBAREA" +
            "/8QAFAABAAAAAAAAAAAAAAAAAAAACv/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8Afw//2Q==");
    }
}
