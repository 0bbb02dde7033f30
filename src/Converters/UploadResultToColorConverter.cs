/*
 * Colours an UploadStatus as a new SolidColorBrush: orange for Failure, green (0x008000) for
 * Success. Uploading and any unlisted status keep the brush's default colour. Conversion back is
 * not supported.
 */
using System;
using System.Windows.Media;

using System.Windows.Data;
using VDAAssistant.CommonInterface;


namespace VDAAssistant.UI.Converters
{
    class UploadResultToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { 
            // No colour is set yet, so any case that does not assign one returns the brush with
            // its default colour.
            SolidColorBrush brush = new System.Windows.Media.SolidColorBrush();
            UploadStatus? status = (UploadStatus)value;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case UploadStatus.Failure:
                        brush.Color = System.Windows.Media.Color.FromRgb(216, 120, 53);
                        break;
                    case UploadStatus.Uploading:
                        // Uploading intentionally leaves the brush uncoloured.
                        break;
                    case UploadStatus.Success:
                        brush.Color = System.Windows.Media.Color.FromRgb(0x00, 0x80, 0x00);
                        break;
                }
            }

            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
