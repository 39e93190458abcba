/*
 * Holds a fixed set of WPF images built from embedded GDI bitmaps. A static constructor loads all
 * of them on the first use of any member, converting each bitmap through an in-memory PNG into a
 * BitmapImage. A conversion failure yields null for that image instead of an exception, so
 * consumers need to allow for null images.
 */
using Brivevex.Wpf.Properties;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Brivevex.Wpf.Types
{
    public static class Images
    {
        public static BitmapImage Print
        {
            get; private set;
        }
        public static BitmapImage Save
        {
            get; private set;
        }

        public static BitmapImage OFD_74 { get; set; }
        public static BitmapImage OFD_SUPER_BIG { get; set; }
        public static BitmapImage CasherDevice { get; set; }
        public static BitmapImage CasherPerson { get; set; }

        public static BitmapImage Receipt { get; set; }
        public static BitmapImage Settings { get; set; }
        public static BitmapImage Edit { get; set; }
        public static BitmapImage Checked { get; set; }
        public static BitmapImage Failed { get; set; }
        public static BitmapImage InProgress { get; set; }

        static Images()
        {
            // Runs once; an exception escaping a static constructor would make the whole type
            // unusable, and LoadImage catches its own failures to avoid that.
            CasherDevice = LoadImage(Resources.icons_re_regitration_kkt);
            CasherPerson = LoadImage(Resources.icons_cashman1);
            Receipt = LoadImage(Resources.icons_reciept);
            OFD_74 = LoadImage(Resources.page_1);
            Print = LoadImage(Resources.print_x20);
            Save = LoadImage(Resources.import_x20);
            OFD_SUPER_BIG = LoadImage(Resources.ofd_222x60);
            Settings = LoadImage(Resources.settings_20);
            Edit = LoadImage(Resources.edit_24);
            Checked = LoadImage(Resources.checked_x16);
            Failed = LoadImage(Resources.failed_x16);
            InProgress = LoadImage(Resources.in_progress_x16);
        }

        private static BitmapImage LoadImage(System.Drawing.Bitmap bitmap)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                using (MemoryStream ms = new MemoryStream())
                {
                    // PNG keeps the source bitmap's transparency while re-encoding it for the WPF
                    // decoder.
                    bitmap.Save(ms, ImageFormat.Png);
                    // Rewind after writing, or the decoder would start reading at the end of the
                    // stream.
                    ms.Position = 0;
                    image.BeginInit();
                    image.StreamSource = ms;
                    // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                    // when the using block ends; without it the image would later read from a
                    // closed stream.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                }
                return image;
            }
            catch
            {
                return null;
            }
        }
    }
}
