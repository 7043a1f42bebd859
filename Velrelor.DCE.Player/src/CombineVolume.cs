/*
 * Lets one control bind to several sources: forward, only the first source's value is shown;
 * backward, the edited value is written to the first two sources alike.
 */
using System;
using System.Windows.Data;

namespace Velrelor.DCE.Player
{
    public class CombineVolume : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values[0];
        }
    
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, value };
        }
    }
}
