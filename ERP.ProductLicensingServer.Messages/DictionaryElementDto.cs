/*
 * Represents one data-dictionary element as an el XML element: the n attribute holds the display
 * name, and the element content holds the value. WriteXml escapes the value by hand and writes it
 * raw as text. ReadXml takes the value either as text or, when the content is an element, as that
 * element's full markup.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Описывает элемент словаря данных
    /// </summary>
    public class DictionaryElementDto : IXmlSerializable {
        
        public DictionaryElementDto() {
            DisplayName = string.Empty;
            Value = string.Empty;
        }
        
        public const string XmlTag = "el";
        public const string DisplayNameAttribute = "n";
        
        /// <summary>
        /// Отображаемое имя элемента
        /// </summary>
        public string DisplayName   {
            get;
            set;
        }
        
        /// <summary>
        /// Значение элемента словаря данных
        /// </summary>
        public string Value   {
            get;
            set;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            // Reset first so that an element with no content leaves Value empty instead of keeping
            // an earlier value.
            Value = "";
            XmlHelper.ReadXmlTag(reader, () => {
                DisplayName = (XmlHelper.ReadStringAttribute(reader, DisplayNameAttribute, true) ?? "");
            }, () => {
                // Text content comes back with entities decoded; if the current node is an
                // element, its whole outer XML, tags included, becomes the value.
                if (reader.NodeType != XmlNodeType.Element) {
                    Value = reader.ReadContentAsString();
                }
                else {
                    Value = reader.ReadOuterXml();
                }
            });
        }
        
        private static string EncodeToXml(string dataString) {
            // The ampersand is replaced first so the ampersands added by the later replacements
            // are not escaped again: a<b becomes a&lt;b, not a&amp;lt;b.
            return dataString.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("\'", "&apos;");
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            if (writer == null) {
                throw new System.ArgumentNullException("writer");
            }
            XmlHelper.WriteXmlTag(writer, XmlTag, () => {
                writer.WriteAttributeString(DisplayNameAttribute, (DisplayName ?? ""));
                if (Value != null) {
                    // WriteRaw bypasses the writer's own escaping, which is why EncodeToXml runs
                    // beforehand; markup inside Value is therefore written as text, not as child
                    // elements.
                    writer.WriteRaw(EncodeToXml(Value));
                }
            });
        }
        
        public XmlSchema GetSchema() {
            return null;
        }
    }
}
