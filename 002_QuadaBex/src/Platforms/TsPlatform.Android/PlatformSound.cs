using Android.Content;
using Android.Media;
using Android.App;
using System.Threading;
using Android.Net;
using com.QuadaBex;

namespace TsPlatform
{
    public class PlatformSound
    {
        public enum Types
        {
            Ringer = 0,
            Media = 1,
            Notification = 2,
        }

        private AudioManager mbrAudioManager;

        public PlatformSound()
        {
            mbrAudioManager = (AudioManager)Application.Context.GetSystemService(Context.AudioService);
        }

        public int getCurrentVolume(Types type)
        {
            Stream audio_stream = Stream.Ring;
            switch (type)
            {
                case Types.Ringer:
                    audio_stream = Stream.Ring;
                    break;
                case Types.Media:
                    audio_stream = Stream.Music;
                    break;
                case Types.Notification:
                    audio_stream = Stream.Notification;
                    break;
            }

            return mbrAudioManager.GetStreamVolume(audio_stream);
        }

        public int getMaxVolume(Types type)
        {
            Stream audio_stream = Stream.Ring;
            switch (type)
            {
                case Types.Ringer:
                    audio_stream = Stream.Ring;
                    break;
                case Types.Media:
                    audio_stream = Stream.Music;
                    break;
                case Types.Notification:
                    audio_stream = Stream.Notification;
                    break;
            }

            return mbrAudioManager.GetStreamMaxVolume(audio_stream);
        }

        public void setVolume(Types type, int volume)
        {
            Stream audio_stream = Stream.Ring;
            switch (type)
            {
                case Types.Ringer:
                    audio_stream = Stream.Ring;
                    break;
                case Types.Media:
                    audio_stream = Stream.Music;
                    break;
                case Types.Notification:
                    audio_stream = Stream.Notification;
                    break;
            }

            mbrAudioManager.SetStreamVolume(audio_stream, volume, VolumeNotificationFlags.AllowRingerModes | VolumeNotificationFlags.PlaySound | VolumeNotificationFlags.ShowUi);
        }

        public void PlayAlert()
        {
            try
            {
                Uri alert_sound_uri = Uri.Parse("android.resource://com.QuadaBex/" + Resource.Raw.alert.ToString());
                Android.Media.MediaPlayer alert_player = new Android.Media.MediaPlayer();
                alert_player.SetDataSource(Application.Context, alert_sound_uri);
                alert_player.SetAudioStreamType(Android.Media.Stream.Notification);
                alert_player.Prepare();
                alert_player.Start();
                try
                {
                    Thread.Sleep(alert_player.Duration);
                }
                catch
                {
                }
                alert_player.Stop();
                alert_player.Dispose();
                alert_player = null;
            }
            catch
            {
            }
        }

        public void PlayClick()
        {
            try
            {
                if (!TelveTix.TsPlaySound.clicksEnabled()) { return; }

                new Thread(() =>
                {
                    try
                    {
                        Uri alert_sound_uri = Uri.Parse("android.resource://com.QuadaBex/" + Resource.Raw.click.ToString());
                        Android.Media.MediaPlayer alert_player = new Android.Media.MediaPlayer();
                        alert_player.SetDataSource(Application.Context, alert_sound_uri);
                        alert_player.SetAudioStreamType(Android.Media.Stream.System);
                        alert_player.Prepare();
                        alert_player.Start();
                        try
                        {
                            Thread.Sleep(alert_player.Duration + 1000);
                        }
                        catch (System.Exception)
                        {
                        }
                        alert_player.Stop();
                        alert_player.Release();
                        alert_player.Dispose();
                        alert_player = null;
                    }
                    catch
                    {
                    }
                }).Start();
            }
            catch
            {
            }
        }
    }
}
