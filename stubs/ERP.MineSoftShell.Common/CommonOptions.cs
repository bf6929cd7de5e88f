// Stand-in for the host shell's options file (another program), for this project's code to run.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// Options kept as key/value pairs in one XML file, read and written on each access.
    /// </summary>
    public class CommonOptions
    {
        private const string RootElement = "options";
        private const string OptionElement = "option";
        private const string KeyAttribute = "key";
        private const string ValueAttribute = "value";

        public static string FilePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "MineSoftShell.options.xml");

        /// <summary>
        /// Null when the option is not in the file.
        /// </summary>
        protected string LoadOption(string key)
        {
            return Option(ReadFile(), key)?.Attribute(ValueAttribute)?.Value;
        }

        /// <summary>
        /// A null value removes the option.
        /// </summary>
        protected void SetOption(string key, string value)
        {
            var document = ReadFile();
            Option(document, key)?.Remove();
            if (value != null)
                document.Root.Add(new XElement(OptionElement, new XAttribute(KeyAttribute, key), new XAttribute(ValueAttribute, value)));
            document.Save(FilePath);
        }

        private static XElement Option(XDocument document, string key)
        {
            return document.Root.Elements(OptionElement).FirstOrDefault(e => (string)e.Attribute(KeyAttribute) == key);
        }

        private static XDocument ReadFile()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement(RootElement));
        }
    }

    public enum AddRibModes
    {
        ByMouse
    }

    public class RibOptions : CommonOptions
    {
        private const string AddRibModeField = "Ribs.AddRibMode";

        public static readonly RibOptions Default = new RibOptions();

        /// <summary>
        /// How new airways are drawn; ByMouse unless the options file says otherwise.
        /// </summary>
        public AddRibModes AddRibMode => Enum.TryParse(LoadOption(AddRibModeField), out AddRibModes mode) ? mode : AddRibModes.ByMouse;
    }
}
