using System;

namespace TelveTix{
    using PlatformDateTime = TsPlatform.PlatformDateTime;
    using PlatformTimeSpan = TsPlatform.PlatformTimeSpan;
    using PlatformFile = TsPlatform.PlatformFile;
    using PlatformThread = TsPlatform.PlatformThread;
    using PlatformDelegate = TsPlatform.PlatformDelegate;
    using PlatformGps = TsPlatform.PlatformGps;
    using PlatformString = TsPlatform.PlatformString;
    using PlatformDeviceTime = TsPlatform.PlatformDeviceTime;
    using static TsPlatform.TsSystemTimers;
    using TsTsEventHandler = TsPlatform.TsEvent.EventHandler;
    using enmSymbol = TsDrawingEnums.enmSymbol;

    /// <summary>
    /// Provides management of time spend in various tachograph modes.
    /// 
    /// 
    /// After an application has been initiated the timers must be started using TsTimeManagement
    /// .Initialise(TsTimeManagement.enmInitialiseOptions) e.g.
    /// 
    /// TsTimeManagement.Initialise(TsTimeManagement.enmInitialiseOptions.Resuming);
    /// 
    /// The options are
    /// 
    ///  Resuming - Takes over time stored before the restart
    /// 
    ///  NewLogon - Start a new set of timers.
    /// </summary>
    public static class TsTimeManagement{

        /// <summary>
        /// Valid time management states
        /// </summary>
        public class enmTachoStates{
            /// <summary>
            /// Resting (coloured green)
            /// </summary>
            public const int Rest = 0;
            /// <summary>
            /// Driving (coloured blue)
            /// </summary>
            public const int Driving = 1;
            /// <summary>
            /// Other time (coloured amber)
            /// </summary>
            public const int OtherTime = 2;
            /// <summary>
            /// Period of Availability (coloured purple)
            /// </summary>
            public const int POA = 3;

            private int mbrValue;

            public enmTachoStates(int IntValue){
                mbrValue = IntValue;
            }

            /// <summary>
            /// The Tachocomp state (one of Resr, Driving,OtherTime, POA)
            /// </summary>
            public int Value{
                get{
                    return mbrValue;
                }

                set{
                    mbrValue = value;
                }

            }


        }

        /// <summary>
        /// Initialisation options layer 1 encapsulated management timers
        /// </summary>
        public enum enmInitialiseOptions{
            // The management timers will then start from zero
            NewLogon,
            // Provides for a stop / start of the Pegas application in a working shift.
            // Stores the time spend in each mode in persistent memory
            Resuming
        }

        private static enmTachoStates mbrTachoMode = new enmTachoStates(enmTachoStates.OtherTime);

        private static PlatformDateTime mbrLastTickTimestamp;
        private static PlatformTimeSpan[] mbrTimeThisShift = new PlatformTimeSpan[5];
        private static PlatformDateTime mbrLastStoreTimestamp;
        private static PlatformDateTime mbrLastModeChangeTimestamp;
        private static bool mbrTimersHookedUp = false;
        private static PlatformTimeSpan mbrDrivingTimeSinceLastRest;
        private static PlatformTimeSpan mbrRestTimeSinceLastRest;
        private static bool mbrStoreInProgress = false;
        private static double mbrLastRestLatLocation = 0.0;
        private static double mbrlastRestLonLocation = 0.0;
        private static double mbrMovmentThresholdInKm = 1.5;

        /// <summary>
        /// Initial encapsulated tachgraph management layer 1
        /// </summary>
        public static void Initialise(enmInitialiseOptions InitialiseOption){
            mbrLastTickTimestamp = PlatformDateTime.Now();
            mbrLastModeChangeTimestamp = PlatformDateTime.Now();
            mbrLastStoreTimestamp = PlatformDateTime.Now();

            PlatformFile mbrSessionFile = new PlatformFile("CtrTsTachoFuel.txt",false);
            if (mbrSessionFile.Exists() & InitialiseOption == enmInitialiseOptions.Resuming){
                try{
                    mbrTimeThisShift[enmTachoStates.Driving] = TsPersistentSettings.TotalDrivingTime.TimeValue();
                    mbrTimeThisShift[enmTachoStates.OtherTime] = TsPersistentSettings.TotalOtherTime.TimeValue();
                    mbrTimeThisShift[enmTachoStates.Rest] = TsPersistentSettings.TotalRestTime.TimeValue();
                    mbrTimeThisShift[enmTachoStates.POA] = TsPersistentSettings.TotalPoaTime.TimeValue();

                    mbrDrivingTimeSinceLastRest = TsPersistentSettings.ThisEpochDrivingTime.TimeValue();
                    mbrRestTimeSinceLastRest = TsPersistentSettings.ThisEpochRestTime.TimeValue();

                } catch (Exception){
                    mbrTimeThisShift[enmTachoStates.Driving] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.OtherTime] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.Rest] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.POA] = new PlatformTimeSpan(0);

                    mbrDrivingTimeSinceLastRest = new PlatformTimeSpan(0);
                    mbrRestTimeSinceLastRest = new PlatformTimeSpan(0);
                }
            } else{
                mbrTimeThisShift[enmTachoStates.Driving] = new PlatformTimeSpan(0);
                mbrTimeThisShift[enmTachoStates.OtherTime] = new PlatformTimeSpan(0);
                mbrTimeThisShift[enmTachoStates.Rest] = new PlatformTimeSpan(0);
                mbrTimeThisShift[enmTachoStates.POA] = new PlatformTimeSpan(0);

                mbrDrivingTimeSinceLastRest = new PlatformTimeSpan(0);
                mbrRestTimeSinceLastRest = new PlatformTimeSpan(0);
            }

            mbrLastStoreTimestamp = PlatformDateTime.Now();

            if (mbrTimersHookedUp == false){
                BackgroundTimer.OneSecondTick.AddEventHandler(new TimerTick(),null);
                mbrTimersHookedUp = true;
            }
        }

        /// <summary>
        /// Returns the current tacho state
        /// </summary>
        public static enmTachoStates CurrentTachoMode(){
            return mbrTachoMode;
        }

        /// <summary>
        /// Return current icon for the tacho state
        /// </summary>
        public static enmSymbol CurrentTachoIcon(){
            PlatformFile mbrFile = new PlatformFile("CtrTsSession.txt",false);
            if (mbrFile.Exists() == false){
                return enmSymbol.None;
                // Nothing happening
            }

            if (CurrentTachoMode().Value == enmTachoStates.Driving){
                return enmSymbol.Wheel;
            }

            if (CurrentTachoMode().Value == enmTachoStates.OtherTime){
                return enmSymbol.Hammers;
            }

            if (CurrentTachoMode().Value == enmTachoStates.POA){
                return enmSymbol.POA;
            }

            return enmSymbol.Bed;
        }

        /// <summary>
        /// Set the tacho management to REST
        /// this method creates a thread to take the
        /// lattitude and longitude from the gps.
        /// </summary>
        public static void SetModeToRest(){
            if (mbrTachoMode.Value != enmTachoStates.Rest){
                mbrTachoMode.Value = enmTachoStates.Rest;
                mbrLastModeChangeTimestamp = PlatformDateTime.Now();
                TsPersistentSettings.TachoMode.Value = PlatformString.Convert(mbrTachoMode.Value);

                mbrLastRestLatLocation = 0.0;
                mbrlastRestLonLocation = 0.0;
                gpsPoisitionDelegate gpslocation = new gpsPoisitionDelegate();
                PlatformThread threadobj = new PlatformThread(gpslocation,false);
                threadobj.Run();
            }
        }

        private static bool mbrRestPoistionDelegateInProgress = false;

        /// <summary>
        /// This thread records the latitude and longitude
        /// </summary>
        private class gpsPoisitionDelegate : PlatformDelegate{
            public override void invoke(){
                if (mbrRestPoistionDelegateInProgress){
                    return;
                }
                mbrRestPoistionDelegateInProgress = true;
                PlatformGps mbrGPS = PlatformGps.Instance;
                if ((mbrGPS.CurrentLatitudeInt() != 0 || mbrGPS.CurrentLongitudeInt() != 0 || mbrGPS.CurrentStatus().StartsWith("KGpsStateReceiving"))){
                    mbrLastRestLatLocation = Convert.ToDouble(mbrGPS.CurrentLatitudeInt() / 1000000.0);
                    mbrlastRestLonLocation = Convert.ToDouble(mbrGPS.CurrentLongitudeInt() / 1000000.0);
                    // only interested in lat and long
                } 

                mbrRestPoistionDelegateInProgress = false;
            }

            public override void invoke(int @int){
                
            }
        }

        /// <summary>
        /// Indicates if there has been any movment between the POA and the REST and hence if it is a good POA start
        /// </summary>
        /// <returns></returns>
        public static bool hasMovedDuringRest(){
            if (mbrLastRestLatLocation == 0.0 | mbrlastRestLonLocation == 0.0){
                return false;
            }
            PlatformGps mbrGPS = PlatformGps.Instance;
            if ((mbrGPS.CurrentLatitudeInt() == 0 || mbrGPS.CurrentLongitudeInt() == 0 || !mbrGPS.CurrentStatus().StartsWith("KGpsStateReceiving"))){ return false; }

            return getDistanceFromLatLonInKm(mbrLastRestLatLocation,mbrlastRestLonLocation,mbrGPS.CurrentLatitudeInt() / 1000000.0,mbrGPS.CurrentLongitudeInt() / 1000000.0) > mbrMovmentThresholdInKm;
        }

        /// <summary>
        /// Set the management to POA
        /// </summary>
        public static void SetModeToPOA(){
            if (mbrTachoMode.Value != enmTachoStates.POA){
                mbrTachoMode.Value = enmTachoStates.POA;
                mbrLastModeChangeTimestamp = PlatformDateTime.Now();
                TsPersistentSettings.TachoMode.Value = PlatformString.Convert(mbrTachoMode.Value);
            }
        }

        /// <summary>
        /// Set the management into Other Work
        /// </summary>
        public static void SetModeToWork(){
            if (mbrTachoMode.Value != enmTachoStates.OtherTime){
                mbrTachoMode.Value = enmTachoStates.OtherTime;
                mbrLastModeChangeTimestamp = PlatformDateTime.Now();
                TsPersistentSettings.TachoMode.Value = PlatformString.Convert(mbrTachoMode.Value);
            }
        }

        /// <summary>
        /// Return the time in the shift for the requested Tacho mode
        /// </summary>
        public static PlatformTimeSpan TimeThisShift(int ForMode){
            return mbrTimeThisShift[ForMode];
        }

        /// <summary>
        /// Total all time in a shift
        /// </summary>
        public static PlatformTimeSpan TotalTimeThisShift(){
            PlatformTimeSpan mbrTimeSpan = new PlatformTimeSpan(0);

            for (int iCount = enmTachoStates.Rest; iCount <= enmTachoStates.POA; iCount++){
                mbrTimeSpan = mbrTimeSpan.Add(mbrTimeThisShift[iCount]);
            }

            return mbrTimeSpan;
        }

        /// <summary>
        /// Return the time since the last mode was changed
        /// </summary>
        public static PlatformTimeSpan TimeSinceLastModeChange(){
            return PlatformDateTime.Now().Subtract(mbrLastModeChangeTimestamp);
        }

        /// <summary>
        /// Driving Time Remaining under the Eurpean Regulations
        /// </summary>
        public static PlatformTimeSpan DrivingTimeRemaining(){
            if (mbrDrivingTimeSinceLastRest != null){
                PlatformTimeSpan mbrMaximumDrivingTimeAllowed = new PlatformTimeSpan(4,30,0);
                return new PlatformTimeSpan(mbrMaximumDrivingTimeAllowed.Ticks() - mbrDrivingTimeSinceLastRest.Ticks());
            }else{
                return new PlatformTimeSpan(4,30,0);
            }
        }

        /// <summary>
        /// Set the device time if it is incorrect
        /// </summary>
        public static void SetDeviceTime(int theYear,int theMonth,int theDay,int theHour,int theMinute){
            PlatformDeviceTime setDeviceTime = new PlatformDeviceTime();
            setDeviceTime.SetTime(theYear,theMonth,theDay,theHour,theMinute);
            PlatformThread.Sleep(300);
            setDeviceTime.SetTime(theYear,theMonth,theDay,theHour,theMinute);
        }

        /// <summary>
        /// Periodic management timer ticks
        /// </summary>
        private class TimerTick : TsTsEventHandler{
            public override void EventFired(){
                PlatformDateTime currentTimestamp = PlatformDateTime.Now();
                PlatformFile mbrSessionFile = new PlatformFile("CtrTsSession.txt",false);
                if (mbrSessionFile.Exists() == true){
                    if (PlatformGps.Instance.MovementDetected()){
                        if (mbrTachoMode.Value == enmTachoStates.OtherTime){
                            mbrTachoMode = new enmTachoStates(enmTachoStates.Driving);
                        }
                    } else{
                        if (mbrTachoMode.Value == enmTachoStates.Driving){
                            mbrTachoMode = new enmTachoStates(enmTachoStates.OtherTime);
                        }
                    }
                    PlatformTimeSpan tickTime = currentTimestamp.Subtract(mbrLastTickTimestamp);
                    mbrTimeThisShift[mbrTachoMode.Value] = mbrTimeThisShift[mbrTachoMode.Value].Add(tickTime);

                    if (mbrTachoMode.Value == enmTachoStates.Driving){
                        mbrDrivingTimeSinceLastRest = mbrDrivingTimeSinceLastRest.Add(tickTime);
                    }

                    if (mbrTachoMode.Value == enmTachoStates.Rest){
                        mbrRestTimeSinceLastRest = mbrRestTimeSinceLastRest.Add(tickTime);
                        if (mbrRestTimeSinceLastRest.TotalMinutes() >= 45.0){
                            mbrDrivingTimeSinceLastRest = new PlatformTimeSpan(0);
                            mbrRestTimeSinceLastRest = new PlatformTimeSpan(0);
                        }
                    }

                    mbrLastTickTimestamp = currentTimestamp;
                    TsTimeManagement.StoreTimes();
                } else{
                    // reset all the timings
                    mbrLastTickTimestamp = currentTimestamp;
                    mbrTimeThisShift[enmTachoStates.Driving] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.OtherTime] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.Rest] = new PlatformTimeSpan(0);
                    mbrTimeThisShift[enmTachoStates.POA] = new PlatformTimeSpan(0);

                    mbrDrivingTimeSinceLastRest = new PlatformTimeSpan(0);
                    mbrRestTimeSinceLastRest = new PlatformTimeSpan(0);

                    PlatformFile mbrTachoFileThree = new PlatformFile("CtrTsTachoFuel.txt",false);
                    if (mbrTachoFileThree.Exists() == true){
                        try{
                            mbrTachoFileThree.Delete();
                            // will be re-initialise when sesion starts
                        } catch (Exception){

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces timer tick
        /// </summary>
        public static void ForceTimerTick(){
            TimerTick mbrForceTimerTick = new TimerTick();
            mbrForceTimerTick.EventFired();
        }
        /// <summary>
        /// Stores the time values into persistent storage
        /// </summary>
        private static void StoreTimes(){
            // Stores the time values into persistent storage if more than 60 seconds has past since the last storage
            // Not every tick to minimise load
            // In the case or unsafe shutdown this presisted state will be reloaded on restart

            if (PlatformDateTime.Now().Subtract(mbrLastStoreTimestamp).TotalSeconds() > 60.0 & mbrStoreInProgress == false){
                mbrStoreInProgress = true;
                mbrLastStoreTimestamp = PlatformDateTime.Now();
                try{
                    TsPersistentSettings.TotalDrivingTime.Value = PlatformString.Convert(mbrTimeThisShift[enmTachoStates.Driving].Ticks());
                    TsPersistentSettings.TotalOtherTime.Value = PlatformString.Convert(mbrTimeThisShift[enmTachoStates.OtherTime].Ticks());
                    TsPersistentSettings.TotalRestTime.Value = PlatformString.Convert(mbrTimeThisShift[enmTachoStates.Rest].Ticks());
                    TsPersistentSettings.TotalPoaTime.Value = PlatformString.Convert(mbrTimeThisShift[enmTachoStates.POA].Ticks());

                    TsPersistentSettings.ThisEpochDrivingTime.Value = PlatformString.Convert(mbrDrivingTimeSinceLastRest.Ticks());
                    TsPersistentSettings.ThisEpochRestTime.Value = PlatformString.Convert(mbrRestTimeSinceLastRest.Ticks());
                } catch (Exception){
                    // Watchout for possible race condition
                }

                mbrStoreInProgress = false;
            }
        }

        /// <summary>
        /// Calculates the distance between two lattitude and longitude pairs
        /// </summary>
        /// <param name="lat1">Lattitude in degrees</param>
        /// <param name="lon1">Longitude in degrees</param>
        /// <param name="lat2">Latitude in degrees.</param>
        /// <param name="lon2">Longitude in degrees</param>
        /// <returns>
        /// The distance in km
        /// </returns>
        /// <remarks></remarks>
        public static double getDistanceFromLatLonInKm(double lat1,double lon1,double lat2,double lon2){
            double r = 6371; // Radius of the earth in km
            double dLat = deg2Rad(lat2 - lat1);
            // deg2rad below
            double dLon = deg2Rad(lon2 - lon1);
            double a = Math.Sin(dLat / 2.0) * Math.Sin(dLat / 2.0) + Math.Cos(deg2Rad(lat1)) * Math.Cos(deg2Rad(lat2)) * Math.Sin(dLon / 2.0) * Math.Sin(dLon / 2.0);
            // Haversine formula
            double c = 2.0 * Math.Atan2(Math.Sqrt(a),Math.Sqrt(1.0 - a));
            return r * c;
        }

        private static double deg2Rad(double deg){
            return deg * (Math.PI / 180.0);
        }
    }
}
