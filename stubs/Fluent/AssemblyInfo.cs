// Stand-in for Fluent.Ribbon (not served here): theme location and the library's XAML namespace.
using System.Windows;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
