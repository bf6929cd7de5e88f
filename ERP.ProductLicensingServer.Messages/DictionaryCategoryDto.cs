/*
 * Represents one category of a data dictionary as a short cat XML element. Its id, n and p
 * attributes hold the identifier, the display name and the optional parent identifier. ReadXml and
 * WriteXml go through XmlHelper with attributes only, so a category carries no child content. A
 * top-level category is written without the p attribute and reads back with a null ParentId.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Описывает категорию в словаре данных.
    /// </summary>
    public class DictionaryCategoryDto : IXmlSerializable {
        
        public DictionaryCategoryDto() {
            // Starts as an empty string, so WriteXml has a value for n even before anything is
            // set.
            DisplayName = string.Empty;
        }
        
        public const string XmlTag = "cat";
        public const string IdAttribute = "id";
        public const string DisplayNameAttribute = "n";
        public const string ParentIdAttribute = "p";
        
        /// <summary>
        /// Уникальный идентификатор категории
        /// </summary>
        public Guid Id   {
            get;
            set;
        }
        
        /// <summary>
        /// Отображаемое имя категории
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Идентификатор родительской категории. Если null, то это категория верхнего уровня.
        /// </summary>
        public Guid? ParentId
        {
            get;
            set;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            XmlHelper.ReadXmlTag(reader, () => {
                // A missing id becomes Guid.Empty rather than null, since Id is not nullable.
                Id = (XmlHelper.ReadGuidAttribute(reader, IdAttribute, true) ?? Guid.Empty);
                DisplayName = (XmlHelper.ReadStringAttribute(reader, DisplayNameAttribute, true) ?? "");
                // Kept nullable, so an absent p attribute leaves the null that marks a top-level
                // category.
                ParentId = XmlHelper.ReadGuidAttribute(reader, ParentIdAttribute, false);
            }, null);
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            if (writer == null) {
                throw new System.ArgumentNullException("writer");
            }
            XmlHelper.WriteXmlTag(writer, XmlTag, () => {
                // Guid.ToString uses the hyphenated 8-4-4-4-12 hex digit form.
                writer.WriteAttributeString(IdAttribute, Id.ToString());
                writer.WriteAttributeString(DisplayNameAttribute, (DisplayName ?? ""));
                if (ParentId.HasValue) {
                    // Written only for child categories; omitting it is how a top-level category
                    // is encoded.
                    writer.WriteAttributeString(ParentIdAttribute, ParentId.Value.ToString());
                }
            });
        }
        
        public XmlSchema GetSchema() {
            return null;
        }
    }
}
