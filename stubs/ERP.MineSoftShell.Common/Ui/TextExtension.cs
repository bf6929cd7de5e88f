// Stand-in for the host shell's text markup extension (another program), for this project's code to run.
using System;
using System.ComponentModel;
using System.Windows.Markup;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// XAML text in the current language: {common:Text 6fafff0c-...}.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class TextExtension : MarkupExtension
    {
        public TextExtension(string id)
        {
            Id = Guid.Parse(id);
        }

        [TypeConverter(typeof(GuidConverter))]
        public Guid Id { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return IoC.Language.Text(Id);
        }
    }
}
