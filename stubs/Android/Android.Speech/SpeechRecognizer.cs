// Stand-in of the Android platform (Android.Speech): imported by the app, none of its members used; one real type
// so that the import resolves. Not the real bindings.
namespace Android.Speech
{
    public class SpeechRecognizer : Java.Lang.Object
    {
        SpeechRecognizer()
        {
        }
    }
}
