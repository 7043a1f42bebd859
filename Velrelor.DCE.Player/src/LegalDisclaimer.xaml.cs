/*
 * Builds the license window's content in code: a centered coloured title followed by the license
 * text read from SupportFiles/License.txt next to the application. Both are set in a font loaded
 * from the application's resources, and the finished document goes to fd_viewer.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Velrelor.DCE.Player
{
    public partial class LegalDisclaimer : Window
    {
        public LegalDisclaimer()
        {
            InitializeComponent();

            // Pack URI pointing at a font embedded in the application's Resources folder,
            // referenced by family name after the '#'.
            FontFamily font1 = new FontFamily(@"pack://application:,,,/Resources/#Open Sans");

            FlowDocument doc = new FlowDocument();
            
            Paragraph paragraph0 = new Paragraph(new Run("Velrelor End User License Agreement"));
            paragraph0.TextAlignment = TextAlignment.Center;
            paragraph0.FontFamily = font1;
            paragraph0.FontSize = 16;
            paragraph0.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString("#1997D3");
            doc.Blocks.Add(paragraph0);

            // When BaseDirectory ends with a separator, GetDirectoryName only strips that
            // separator, leaving the application folder itself.
            var supportDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), @"SupportFiles");
            var filePath = System.IO.Path.Combine(supportDir, @"License.txt");

            // A missing or unreadable file throws from the constructor, so the window cannot be
            // created without it.
            using (StreamReader sr = new StreamReader(filePath))
            {
                Paragraph paragraph1 = new Paragraph(new Run(sr.ReadToEnd().Replace("(tm)", "™")));
                paragraph1.TextAlignment = TextAlignment.Left;
                paragraph1.FontFamily = font1;
                paragraph1.FontSize = 14;
                paragraph1.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString("#545E6A");
                doc.Blocks.Add(paragraph1);
            }

            fd_viewer.Document = doc;
        }
    }
}
