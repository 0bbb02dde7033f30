/*
 * Picks the large overall-result image for a CheckStatus. Ok and unlisted statuses get the success
 * image, Error and Warning get their own images, and Running or Skipped produce no image at all.
 * The URIs are relative, unlike the pack URIs in the per-step converter.
 */
using System;
using System.Windows.Data;
using VDAAssistant.CommonInterface;
using System.Windows.Media.Imaging;

namespace VDAAssistant.UI.Converters
{
    class OverallResultToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unknown is not in the switch, so it also ends up showing this success image.
            Uri imgSource = new Uri(@"../Images/Result/Success.png", UriKind.Relative);
            CheckStatus? status = (CheckStatus)value;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case CheckStatus.Ok:
                        // Do nothing any more。
                        break;
                    case CheckStatus.Error:
                        imgSource = new Uri(@"../Images/Result/Error.png", UriKind.Relative);
                        break;
                    case CheckStatus.Warning:
                        imgSource = new Uri(@"../Images/Result/Warning.png", UriKind.Relative);
                        break;
                    case CheckStatus.Running:
                    case CheckStatus.Skipped:
                        // Null here marks "show nothing" and is turned into UnsetValue below.
                        imgSource = null;
                        break;
                }
            }

            if (imgSource == null)
            {
                // Returning UnsetValue instead of null makes the binding fall back to its
                // FallbackValue or the property default, so the image area is empty.
                return System.Windows.DependencyProperty.UnsetValue;
            }
            return new BitmapImage(imgSource);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
