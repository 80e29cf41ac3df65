// Stand-in for the AndroidGoodies store package. The phone's gallery is a device: the host sets
// which file the user picks, and the picker decodes it with the StbImageSharp package.
using System;
using System.IO;
using StbImageSharp;
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
    public enum ImageResultSize { Max512 }

    public class PickedImage
    {
        readonly Texture2D texture;

        internal PickedImage(string path, Texture2D texture)
        {
            OriginalPath = path;
            this.texture = texture;
        }

        public string OriginalPath { get; }

        public Texture2D LoadTexture2D() => texture;
    }

    public static class AGGallery
    {
        /// <summary>Host: the file the user picks in the gallery.</summary>
        public static string pickedFile;

        /// <summary>Decodes the picked file into a texture of its size, its long side capped at
        /// 512 and named after the file; an unreadable or unset file calls onError.</summary>
        public static void PickImageFromGallery(Action<PickedImage> onSuccess, Action<string> onError, ImageResultSize maxSize, bool loadImageDataAsynchronously)
        {
            ImageResult image;
            try
            {
                using (FileStream stream = File.OpenRead(pickedFile)) { image = ImageResult.FromStream(stream); }
            }
            catch (Exception e)
            {
                onError(e.Message);
                return;
            }
            float scale = Math.Min(1f, 512f / Math.Max(image.Width, image.Height));
            Texture2D texture = new Texture2D((int)Math.Round(image.Width * scale), (int)Math.Round(image.Height * scale));
            texture.name = Path.GetFileNameWithoutExtension(pickedFile);
            onSuccess(new PickedImage(pickedFile, texture));
        }
    }

    public static class AGUIMisc
    {
        public enum ToastLength { Short, Long }

        public static void ShowToast(string text, ToastLength length) => Console.WriteLine("toast: " + text);
    }
}
