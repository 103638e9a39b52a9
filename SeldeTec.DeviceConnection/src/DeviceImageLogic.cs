/*
 * Loads and caches one frozen device picture per product type: a PNG named after the product type
 * in the application data folder, or a packaged fallback image when that file is missing.
 * Initialize must run before GetDevicePicture, which needs the dictionary and folder path that
 * Initialize sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceConnection
{
    public class DeviceImageLogic : ILogic, IDisposable
    {
        private Dictionary<string, BitmapImage> images;
        private string configurationPath;

        public void Initialize()
        {
            images = new Dictionary<string, BitmapImage>();
            configurationPath = FileSystemInfo.AppDataPath(FileSystemInfo.SpecialFolder.AppData, true);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                images = null;
            }
        }

        public BitmapImage GetDevicePicture(string productType)
        {
            if (images.ContainsKey(productType))
            {
                return images[productType];
            }

            var relativePath = string.Format("{0}.png", productType);
            string absolutePath = Path.Combine(configurationPath, relativePath);

            BitmapImage bitmapImage;
            if (File.Exists(absolutePath))
            {
                bitmapImage = new BitmapImage(new Uri(absolutePath));
            }
            else
            {
                // The fallback is also cached under this product type, so a PNG added later is not
                // picked up by this instance.
                bitmapImage = new BitmapImage(new Uri("pack://application:,,,/SeldeTec;component/Images/unsupported_device.png"));
            }
            // Freezing makes the image read-only, so WPF lets it be shared across threads.
            bitmapImage.Freeze();
            images.Add(productType, bitmapImage);

            return bitmapImage;
        }
    }
}
