// Stands in for the NavApp's com.zenmefen.navapp.Utils: keeps the vehicle profile, its modification restriction and the map update network type.
using Com.Zenmefen.Navapp;
using Java.Interop;
using static ZenmeFen.NavApp.Jvm;

namespace ZenmeFen.NavApp
{
    [JavaSide("com/zenmefen/navapp/Utils")]
    public class Utils
    {
        VehicleProfile profile = new VehicleProfile();
        NetworkType networkType = new NetworkType();
        bool restricted;

        public void getVehicleProfile(IVehicleProfileListener listener) => listener.OnInfo(profile);

        public void setVehicleProfile(VehicleProfile vehicleProfile, IVehicleProfileListener listener)
        {
            if (vehicleProfile == null) { listener?.OnError(Peer<VehicleProfileError>(ProfileError.INVALID_VALUE)); return; }
            profile = vehicleProfile;
            listener?.OnInfo(profile);
        }

        public void isVehicleProfileModificationRestricted(IVehicleProfileModificationRestrictedListener listener) => listener.OnVehicleProfileModificationRestricted(restricted);

        public void setVehicleProfileModificationRestricted(bool value, IVehicleProfileModificationRestrictedListener listener)
        {
            restricted = value;
            listener?.OnVehicleProfileModificationRestricted(restricted);
        }

        public void getNDSMapUpdateNetworkTypes(INDSMapUpdateNetworkTypeListener listener) => listener.OnNetworkType(networkType);

        public void setNDSMapUpdateNetworkTypes(NetworkType type, INDSMapUpdateNetworkTypeListener listener)
        {
            if (type == null) { listener?.OnNetworkTypeError(Peer<NDSMapUpdateNetworkTypeNetworkTypeError>(NetworkTypeError.INVALID_NETWORK_TYPE)); return; }
            networkType = type;
            listener?.OnNetworkType(networkType);
        }

        /// <summary>There is no map data: the map info says no maps are installed.</summary>
        public void getMapInfo(IMapInfoListener listener) => listener.OnMapInfo(new MapInfo(Json(("maps", 0))));
    }
}
