#pragma warning disable 1591
namespace tellaLor.Droid
{
    // This file was automatically generated and should not be edited.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public partial class Id
        {
            public const int restart = 2131230900;
        }

        public partial class Layout
        {
            public const int ExceptionHandler = 2131427360;
            public const int Tabbar = 2131427361;
            public const int Toolbar = 2131427362;
        }

        public partial class Style
        {
            static Style()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Style() { }
        }

    }
}
#pragma warning restore 1591
