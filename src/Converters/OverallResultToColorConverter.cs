/*
 * Turns an overall CheckStatus into a fresh SolidColorBrush: red for Error, orange for Warning,
 * and green for everything else. Conversion back is not supported.
 */
using System;
using System.Windows.Media;

using System.Windows.Data;
using VDAAssistant.CommonInterface;


namespace VDAAssistant.UI.Converters
{
    class OverallResultToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush brush = new System.Windows.Media.SolidColorBrush();
            // Green is the starting colour, so Ok and every unlisted status (Unknown, Skipped,
            // Running) keep it.
            brush.Color = System.Windows.Media.Color.FromRgb(160, 215, 100);
            // A null or non-CheckStatus value throws here instead of falling back to green.
            CheckStatus? status = (CheckStatus)value;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case CheckStatus.Ok:
                        // Do nothing any more。
                        break;
                    case CheckStatus.Error:
                        brush.Color = System.Windows.Media.Color.FromRgb(240, 10, 50);
                        break;
                    case CheckStatus.Warning:
                        brush.Color = System.Windows.Media.Color.FromRgb(216, 120, 53);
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
