using System.Collections;

using Android;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.Lang;
using Java.Util;

using TelveTix;
using static TelveTix.TsDrawingEnums;
using static TelveTix.TsPersistentSettings;

using Color = Android.Graphics.Color;
using JavaList = Java.Util.IList;
using JavaMap = Java.Util.IMap;
using MediaPlayer = Android.Media.MediaPlayer;
using View = Android.Views.View;

namespace TelveTix
{
}
