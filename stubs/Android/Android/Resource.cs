// Stand-in of the Android platform (Android.Resource, the framework's resource ids): not the real Android API.
// The framework's row layouts inflate to a TextView with id Text1.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
            public const int SimpleDropDownItem1Line = 0x0109000a;
        }

        public sealed class Id
        {
            public const int Text1 = 0x01020014;
            public const int Content = 0x01020002;
        }
    }
}
