/*
 * Holds the button colour and symbol enumerations used across the UI, plus three lookups: an
 * integer to a colour, a resource name to a flag symbol, and an icon name to whether a matching
 * PNG exists. The lookups are independent and keep no state.
 */
using System.Collections.Generic;
using TsPlatform;

namespace TelveTix
{
    public class TsDrawingEnums
    {
        /// <summary>
        /// Values 0 to 4 map to Gray, Red, Blue, Green and Amber, and anything else, including
        /// negatives, falls back to Black.
        /// </summary>
        public static enmButtonColor ButtonColorForValue(int Val)
        {
            if (Val == 0) return enmButtonColor.Gray;
            if (Val == 1) return enmButtonColor.Red;
            if (Val == 2) return enmButtonColor.Blue;
            if (Val == 3) return enmButtonColor.Green;
            if (Val == 4) return enmButtonColor.Amber;

            return enmButtonColor.Black;
        }

        public enum enmButtonColor
        {
            Gray,
            Red,
            Blue,
            Green,
            Amber,
            Black, Orange, Yellow, White, LightGray
        }

        /// <summary>
        /// Member names double as file names: frmAlert builds a bitmap path from the symbol's
        /// ToString, so renaming a member changes the file it looks for.
        /// </summary>
        public enum enmSymbol
        {
            None,
            Bed,
            BatteryCharging,
            BatteryVeryHigh,
            BatteryHigh,
            BatteryMedium,
            BatteryLow,
            BatteryVeryLow,
            Bin,
            Bluetooth,
            Camera,
            Collect,
            Deliver,
            Down,
            Envelope,
            Fuel,
            Hammers,
            Holiday,
            Jobs,
            KeySymbol,
            Keyboard,
            Left,
            List,
            Phone,
            PhoneEnvelope,
            POA,
            Refresh,
            Satellite,
            Search,
            SevenSegment,
            Spanner,
            Swap,
            Tick,
            Truck,
            TruckApproaching,
            TruckLeaving,
            Up,
            Wheel,
            Lock,
            Unlock,
            Help,
            Sound,
            Accept,
            Language,
            BackIcon,
            AddContact,
            RecentCall,
            Dialnumber,
            ReceivedCall,
            SendSms,
            SendEmail,
            Accident,
            Connection,
            NewSound,
            ViewPictures,
            RequestHoliday,
            LiveHelp,
            TodaysJobs,
            OtherJobs,
            RefreshJobs,
            NearestJobs,
            AllJobs,
            Voicemail,
            Screensaver,
            SignatureOrientation,
            Gps,
            Lockdown,
            QrCode,
            Logoff,
            EquipmentChecks,
            VersionIcon,
            Flag_bulgaria,
            Flag_czech,
            Flag_english,
            Flag_denmark,
            Flag_finland,
            Flag_france,
            Flag_german,
            Flag_hungary,
            Flag_iceland,
            Flag_norway,
			Flag_italy,
			Flag_lithuania,
			Flag_netherlands,
			Flag_poland,
			Flag_romania,
			Flag_russian,
			Flag_spain,
			Flag_spanish,
			Flag_sweeden,
            /// <summary>
            /// Addjob and Minusjob are aliases that share the values of TruckLeaving and
            /// TruckApproaching. Any comparison against those truck symbols also matches the
            /// aliases, as the View-button check in frmAlert does.
            /// </summary>
            CustomJobIcon, Addjob = TruckLeaving, Minusjob = TruckApproaching
        }

        /// <summary>
        /// Matching is exact and case-sensitive on lower-case names such as "flag_german", and any
        /// other string, including a capitalised one, gives None. The cases are not in enum order,
        /// so a new flag needs both an enum member and a case here.
        /// </summary>
        public static enmSymbol getFlagFromResource(string resource)
        {
            switch (resource)
            { 
                case "flag_bulgaria":
                    return enmSymbol.Flag_bulgaria;

                case "flag_czech":
                    return enmSymbol.Flag_czech;

                case "flag_english":
                    return enmSymbol.Flag_english;

                case "flag_denmark":
                    return enmSymbol.Flag_denmark;

                case "flag_finland":
                    return enmSymbol.Flag_finland;

                case "flag_france":
                    return enmSymbol.Flag_france;

                case "flag_german":
                    return enmSymbol.Flag_german;

                case "flag_hungary":
                    return enmSymbol.Flag_hungary;

                case "flag_iceland":
                    return enmSymbol.Flag_iceland;

                case "flag_italy":
                    return enmSymbol.Flag_italy;

                case "flag_lithuania":
                    return enmSymbol.Flag_lithuania;

                case "flag_netherlands":
                    return enmSymbol.Flag_netherlands;

                case "flag_poland":
                    return enmSymbol.Flag_poland;

                case "flag_romania":
                    return enmSymbol.Flag_romania;

                case "flag_russian":
                    return enmSymbol.Flag_russian;

                case "flag_spain":
                    return enmSymbol.Flag_spain;

                case "flag_spanish":
                    return enmSymbol.Flag_spanish;

                case "flag_sweeden":
                    return enmSymbol.Flag_sweeden;

                case "flag_norway":
                    return enmSymbol.Flag_norway;

                default:
                    return enmSymbol.None;
            }
        }
		
		/// <summary>
		/// Looks for &lt;iconName&gt;.png inside the Icons directory and returns true only when
		/// both the directory and the file exist. Nothing is opened or read.
		/// </summary>
		public static bool customIconAvailable(string iconName)
        {
            bool available = false;
            PlatformDirectory iconDirectory = new PlatformDirectory("Icons");

            if (iconDirectory.Exists())
            {
                // A forward slash joins the directory and the file name, whatever separator
                // FullName itself uses.
                string filename = iconDirectory.FullName + "/" + iconName + ".png";
                PlatformFile file = new PlatformFile(filename, false);

                if (file.Exists())
                {
                    available = true;
                }
            }

            return available;
        }
    }
}
