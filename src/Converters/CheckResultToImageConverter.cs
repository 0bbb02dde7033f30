/*
 * Maps a CheckStatus to a packed result image for a single check row. Ok shows the check mark,
 * Error the X, Unknown a warning icon, and both Skipped and Warning the skipped icon. A new
 * BitmapImage is built on every call, and conversion only goes one way.
 */
using System;
using System.Windows.Data;
using VDAAssistant.CommonInterface;
using System.Windows.Media.Imaging;

namespace VDAAssistant.UI.Converters
{
    class CheckResultToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This default covers any status the switch does not list, such as Running, which
            // therefore shows the check mark.
            Uri imgSource = new Uri(@"pack://application:,,,/Images/Result/check.png");
            // The value must be a boxed CheckStatus; a null or other type fails at this cast
            // before the nullable wrapper is reached.
            CheckStatus? status = (CheckStatus)value;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case CheckStatus.Ok:
                        imgSource = new Uri(@"pack://application:,,,/Images/Result/check.png");
                        break;
                    case CheckStatus.Error:
                        imgSource = new Uri(@"pack://application:,,,/Images/Result/X.png");
                        break;
                    case CheckStatus.Unknown:
                        imgSource = new Uri(@"pack://application:,,,/Images/Result/warning_20.png");
                        break;
                    case CheckStatus.Skipped:
                        imgSource = new Uri(@"pack://application:,,,/Images/Result/Skipped.png");
                        break;
                    // Warning deliberately reuses the skipped icon rather than the warning one
                    // used for Unknown.
                    case CheckStatus.Warning:
                        imgSource = new Uri(@"pack://application:,,,/Images/Result/Skipped.png");
                        break;
                }
            }

            return new BitmapImage(imgSource);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
