using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Timers;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Net;
using Android.Provider;
using Java.Text;
using TelveTix;
using Xamarin.Media;
using com.QuadaBex.Activities;

using Android.Support.V4.Content;

using OpenCV.Android;

namespace TsPlatform
{
    public class PlatformCamera
    {
        private class Callback : BaseLoaderCallback
        {
            private readonly CameraBridgeViewBase mOpenCvCameraView;

            public Callback(Context context)
                : base(context)
            {
            }
            public override void OnManagerConnected(int status)
            {
                if (status != LoaderCallbackInterface.Success)
                {
                    base.OnManagerConnected(status);
                }

            }
        }

        public enum enmStatus
        {
            NONE,
            TAKING_PICTURE,
            PICTURE_TAKEN
        }

        public static bool OpenCVLoaded { get; set; } = false;

        /// <summary>
        /// This code is passed to StartActivityForResult so the camera result can be told apart
        /// from other requests.
        /// </summary>
        public static readonly int CAPTURE_IMAGE_ACTIVITY_REQUEST_CODE = 1337;

        //This is not ideal, better to find a way to wait for the activity/enum to change.. This could cause problems, especially with the keypad and after app resumes.
        private static enmStatus mbrStatus = enmStatus.NONE;

        /// <summary>
        /// This authority must match the FileProvider declared for the package, or GetUriForFile
        /// throws.
        /// </summary>
        private static String CAPTURE_IMAGE_FILE_PROVIDER = PlatformApplication.PackageName + ".fileprovider";

        public static void SetStatus(enmStatus status)
        {
            mbrStatus = status;
        }
        
        public static enmStatus GetStatus()
        {
            return mbrStatus;
        }

        public static string NextImageTitle { get; private set; }
        public static Android.Net.Uri sharedImageUri { get; private set; }
        //AChecksum(1fabbc5161bedea4e39126bb1d80c63c|12/10/2013 15:26:22) Ignore
        public String TakePicture(String picturesFolder, string filename = "")
        {
            // Every 5 s on a pool thread, registerClick runs while the camera app is in front. The
            // timer is stopped once the wait below ends.
            var photoTimer = new Timer();
            photoTimer.Interval = 5000;
            photoTimer.Elapsed += delegate
            {
                TsActivity.registerClick();
            };

            photoTimer.Start();

            var dcimDir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim).AbsolutePath + "/Camera");

            // This snapshots the DCIM/Camera listing before capture for the fallback below. List
            // returns null when the folder is missing, so an empty array keeps the count
            // comparison valid.
            var beforecontents = dcimDir.List();
            if (beforecontents == null) beforecontents = new string[0];

            PlatformDirectory directory = new PlatformDirectory(picturesFolder, TsDirectory.DirectoryFlag.NONE, false);

            if (!directory.Exists())
                directory.Create();

            //Sessions save files like 1.jpg, 2.jpg so we try to keep that format..
            //Create filename if none is passed in.
            string pictureName = "";
            if (filename == "")
            {
                filename = GeneratePictureName(picturesFolder);
                // pictureName is the number part of a generated name, e.g. "8" from "8.jpg". It
                // stays empty when the caller supplies a filename.
                pictureName = filename.Split('.')[0];
            }

            NextImageTitle = filename;

            PlatformFile fileToSave = new PlatformFile(directory.Directory() + filename, false);

            string targetPath = fileToSave.GetFullPathName();

            MediaPicker mp = new MediaPicker(TsActivity.CurrentActivity);

            if (!mp.IsCameraAvailable)
            {
                Console.WriteLine("No camera!");
            }
            else
            {
                //Android >= 6 
                if (PlatformDeviceDetails.getSDKVersion() >= 23)
                {
                    // The status and visibility are set before the camera starts, because the wait
                    // loop below only blocks while both still say a picture is being taken.
                    SetStatus(enmStatus.TAKING_PICTURE);
                    PlatformSetupChecks.ApplicationVisibility = false;
                    var mediaStorageDir = new Java.IO.File(Android.App.Application.Context.GetExternalFilesDir(null), "Zenvitec/Pictures");
                    //The directory has to exist, else it will fail to save..
                    if (!System.IO.Directory.Exists(mediaStorageDir.AbsolutePath))
                    {
                        System.IO.Directory.CreateDirectory(mediaStorageDir.AbsolutePath);
                    }

                    //first create a temporary file and get the URI.


                    Java.IO.File f = Java.IO.File.CreateTempFile(pictureName + "12345678", ".jpg", mediaStorageDir);
                    string x = "file;" + f.AbsolutePath;
                    sharedImageUri = Android.Net.Uri.FromFile(f);

                    Intent i = new Intent(MediaStore.ActionImageCapture);
                    var outputFile = FileProvider.GetUriForFile(Android.App.Application.Context, CAPTURE_IMAGE_FILE_PROVIDER, f);

                    i.PutExtra(MediaStore.ExtraOutput, outputFile);

                    TsActivity.CurrentActivity.StartActivityForResult(i, CAPTURE_IMAGE_ACTIVITY_REQUEST_CODE);
                }

                if (PlatformDeviceDetails.getSDKVersion() < 23)
                {
                    //Android < 6
                    SetStatus(enmStatus.TAKING_PICTURE);
                    PlatformSetupChecks.ApplicationVisibility = false;

                    Intent intent = new Intent(MediaStore.ActionImageCapture);
                    Java.IO.File file = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "camera");

                    if (!file.Exists()) file.Mkdirs();
                    Android.Net.Uri outputFileUri = Android.Net.Uri.FromFile(new Java.IO.File(file.Path + Java.IO.File.Separator + filename));
                    sharedImageUri = outputFileUri;
                    intent.PutExtra(MediaStore.ExtraOutput, outputFileUri);

                    TsActivity.CurrentActivity.StartActivityForResult(intent, CAPTURE_IMAGE_ACTIVITY_REQUEST_CODE); // Only build < 6
                }
            }
            //Wait for picture to be taken 
            while (mbrStatus == enmStatus.TAKING_PICTURE && (PlatformSetupChecks.ApplicationVisibility == false))
            {
                // This polls every 400 ms and blocks the calling thread until the status leaves
                // TAKING_PICTURE or the app becomes visible again.
                System.Threading.Thread.Sleep(400);
            }

            photoTimer.Stop();

            // A file at targetPath is returned as is. Otherwise the fallback looks for a picture
            // the camera app saved into DCIM/Camera instead.
            if (File.Exists(targetPath))
                return targetPath;
            else
            {
                //Sometimes you do not have rights to delete the file from the Dcim folder.
             
                var aftercontents = dcimDir.List();
                if (aftercontents == null) aftercontents = new string[0];

                if (dcimDir.Exists() && (beforecontents.Count() < aftercontents.Count()))
                {

                    // The new picture is the first name present after the capture but not before.
                    // If several appeared, listing order decides. Copy without overwrite cannot
                    // clash, because targetPath was just found missing.
                    string sourcePath = dcimDir.AbsolutePath + "/" + aftercontents.Except(beforecontents).FirstOrDefault();
                    var destinationPath = targetPath;

                    System.IO.File.Copy(sourcePath, destinationPath);
                    return destinationPath;
                }
            }


            // An empty string means no picture could be located.
            return "";
        }

        //AChecksum(3399dec96237bf53fcd78aa81577004f|14/04/2017 11:28:55) Ignore
        public static string hasAutoFocus()
        {
            try
            {
                // The result is "True", "False", or "Unknown" when there is no current activity or
                // the query throws.
                return TsActivity.CurrentActivity.PackageManager.HasSystemFeature(PackageManager.FeatureCameraAutofocus) ? "True" : "False";
            }
            catch (Exception)
            {
                return "Unknown";
            }
            
        }

        //AChecksum(65ef2eb7c13fb16ebfc6070c7e6883c3|14/04/2017 11:28:55) Ignore
        public static string hasFlash()
        {
            try
            {
                return TsActivity.CurrentActivity.PackageManager.HasSystemFeature(PackageManager.FeatureCameraFlash) ? "True" : "False";
            }
            catch (Exception)
            {
                return "Unknown";
            }
        }

        //AChecksum(e28341ce4f38fec73e197d53470cb11d|14/04/2017 11:28:55) Ignore
        public static string megaPixels()
        {
            // The value is cached, so the camera is opened only until a value has been stored.
            if (!TsPersistentSettings.CameraMegaPixels.isBlank)
                return TsPersistentSettings.CameraMegaPixels.Value;
            try
            {
                var camera = Android.Hardware.Camera.Open();
                IList<Android.Hardware.Camera.Size> sizes = camera.GetParameters().SupportedPictureSizes;
                // The camera is released right after reading sizes so it is not held open.
                camera.Release();

                Android.Hardware.Camera.Size LargestPic = null;
                foreach (Android.Hardware.Camera.Size i in sizes)
                {
                    // This picks the tallest size, not the largest area.
                    if (LargestPic == null || (i != null && i.Height > LargestPic.Height))
                    {
                        LargestPic = i;
                    }
                }
                // For example, 4000x3000 gives 12,000,000 / 1,024,000 = 11.71875, formatted as
                // "11.72". No sizes or no camera ends in the catch and returns "Unknown".
                double mp = LargestPic.Width * LargestPic.Height / 1024000.0;
                DecimalFormat newFormat = new DecimalFormat("#.##");
                var MP = newFormat.Format(mp);
                TsPersistentSettings.CameraMegaPixels.Value = MP;

                return MP;
            }
            catch (Exception)
            {
                return "Unknown";
            }
        }

        //AChecksum(058b8fc1a6a4aaab10c2795cd81bf1b8|12/10/2013 15:26:22) Ignore
        public static bool AccessGranted()
        {
            return true;
        }

        public static bool supportsOpenCV
        {
            get
            {
                return PlatformDeviceDetails.DeviceIsAndroid() && OpenCVLoaded;
            }
        }

        public static void startOpenCV()
        {
            try
            {
                // Any failure, including an exception, leaves OpenCVLoaded false, so
                // supportsOpenCV reports false.
                if (!OpenCV.Android.OpenCVLoader.InitDebug())
                {
                    OpenCVLoaded = false;
                    return;
                }
                else
                {
                    OpenCVLoaded = true;
                    TsLogger.LogGeneralLog("OpenCV loaded");
                    return;
                }
            }
            catch
            {
                OpenCVLoaded = false;
                return;
            }
        }


        //AChecksum(d9cba6d9c590e0c7a385f1da8f815417|12/10/2013 15:26:22) Ignore
        private String GeneratePictureName(String PictureFolder)
        {
            PlatformDirectory directory = new PlatformDirectory(PictureFolder, TsDirectory.DirectoryFlag.NONE, false);

            // This takes the highest numeric .jpg name plus one. For example, 1.jpg, 2.jpg, 7.jpg
            // and a.jpg give "8.jpg". An empty folder gives 0 through DefaultIfEmpty, so the
            // result is "1.jpg".
            int maxVal = directory.GetFilesWithExtension("*.jpg")
                .Where(file => PlatformString.IsNumeric(new PlatformFile(file, false).GetFilenameWithoutExtension()))
                .Select(file => Convert.ToInt32(new PlatformFile(file, false).GetFilenameWithoutExtension()))
                .DefaultIfEmpty()
                .Max();

            return ((maxVal) + 1).ToString() + ".jpg";
        }

        //AChecksum(13f2e995578a9e62fd6818ab25f5b0a2|12/10/2013 15:26:22) Ignore
        public int GetLastIndexUsedWithName(String PictureFolder, string pictureName)
        {
            PlatformDirectory directory = new PlatformDirectory(PictureFolder, TsDirectory.DirectoryFlag.NONE, false);

            if (!directory.Exists())
                directory.Create();

            // This returns the highest number following the prefix plus one. For example, img3.jpg
            // and img10.jpg with "img" give 11. No matches give 1.
            return directory.GetFilesWithExtension(pictureName + "*.jpg")
                .Where(file => PlatformString.IsNumeric(new PlatformFile(file, false).GetFilenameWithoutExtension().Remove(0, pictureName.Length)))
                .Select(file => Convert.ToInt32(new PlatformFile(file, false).GetFilenameWithoutExtension().Remove(0, pictureName.Length)))
                .DefaultIfEmpty()
                .Max() + 1;
        }

        //AChecksum(bb7004903c6c06059d64ec92ca7f5b71|12/10/2013 15:26:19) Ignore
        public String[] GetPhotosStartingWithName(String PictureFolder, string pictureName)
        {
            PlatformDirectory directory = new PlatformDirectory(PictureFolder, TsDirectory.DirectoryFlag.NONE, false);

            String[] filelist = directory.GetFilesWithExtension(pictureName + "*.jpg");
            for (int i = 0; i < filelist.Length; i++)
            {
                // The array is overwritten in place, so the names come back without ".jpg".
                filelist[i] = new PlatformFile(filelist[i], false).GetFilenameWithoutExtension();
            }
            return filelist;
        }
    }
}
