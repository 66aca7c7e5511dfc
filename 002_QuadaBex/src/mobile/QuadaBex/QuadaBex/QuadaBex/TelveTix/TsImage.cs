/*
 * Declares three kinds of image, on-site photo, scan and vehicle photo, as an enum nested in a
 * static class.
 */
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using System.Net.Http;
using TsPlatform;

namespace TelveTix
{
    public static class TsImage
    {
        public enum enmImageType
        {
            OnSitePhoto,
            Scan,
            VehiclePhoto
        }
    }
}
