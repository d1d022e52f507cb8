namespace GPS_Coordintaes
{
    [System.CodeDom.Compiler.GeneratedCode("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        public static void UpdateIdValues()
        {
        }

        public class Attribute
        {
            static Attribute()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Attribute()
            {
            }
        }

        public class Drawable
        {
            public const int app_icon = 2130837504;
            public const int rounded_corner_border = 2130837505;
            public const int rounded_corner_dark_blue = 2130837506;

            static Drawable()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Drawable()
            {
            }
        }

        public class Id
        {
            public const int btnGetLocation = 2131034116;
            public const int btnGoToMap = 2131034117;
            public const int layout = 2131034120;
            public const int layoutButton = 2131034115;
            public const int scrollViewContent = 2131034119;
            public const int seperatorLayout = 2131034114;
            public const int seperatorLayout2 = 2131034118;
            public const int tvAccuracy = 2131034130;
            public const int tvAccuracyLabel = 2131034129;
            public const int tvAddress = 2131034132;
            public const int tvAddressLabel = 2131034131;
            public const int tvLatitude = 2131034124;
            public const int tvLatitudeLabel = 2131034123;
            public const int tvLongitude = 2131034126;
            public const int tvLongitudeLabel = 2131034125;
            public const int tvMeasuredAt = 2131034128;
            public const int tvMeasuredAtLabel = 2131034127;
            public const int tvProvider = 2131034122;
            public const int tvProviderLabel = 2131034121;
            public const int txtSubTitle = 2131034112;
            public const int txtTitle = 2131034113;

            static Id()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Id()
            {
            }
        }

        public class Layout
        {
            public const int Main = 2130903040;

            static Layout()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout()
            {
            }
        }

        public class String
        {
            public const int ApplicationName = 2130968576;
            public const int CopyDetails = 2130968577;
            public const int CopyLatLng = 2130968578;
            public const int SaveToFile = 2130968579;
            public const int ShareLocation = 2130968580;
            public const int ShareLocationWhatsApp = 2130968581;

            static String()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private String()
            {
            }
        }
    }
}
