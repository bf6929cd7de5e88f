/*
 * Carries the server's answer to a dictionary request: an optional error code and message, a
 * truncation flag, and sets of DictionaryElementDto and DictionaryCategoryDto objects. Elements
 * and categories live in two HashSets, filled through the Add and Remove methods, which ReadXml
 * also uses while parsing. WriteXml emits a dictionaryResponse element whose attributes carry the
 * error and truncation values. An elements block and a categories block follow, each written only
 * when its set is not empty, with every item serialized by its own WriteXml.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Необходимо установить IsTruncated значение True если в словарь не попали элементы или категории
    /// </summary>
    public class DictionaryResponseBodyDto : MessageBodyBase {
        
        public const string XmlTag = "dictionaryResponse";
        public const string ErrorCodeAttribute = "errorCode";
        public const string ErrorMessageAttribute = "errorMessage";
        public const string IsTruncatedAttribute = "isTruncated";
        public const string ElementsXmlTag = "elements";
        public const string CategoriesXmlTag = "categories";
        
        /// <summary>
        /// Код ошибки
        /// </summary>
        public int ErrorCode   {
            get;
            set;
        }
        
        /// <summary>
        /// Описание ошибки
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }
        
        /// <summary>
        /// True — если ответ содержит сокращенный список категорий и / или элементов.
        /// </summary>
        public bool IsTruncated
        {
            get;
            set;
        }
        
        /// <summary>
        /// Элементы словаря
        /// </summary>
        public IEnumerable<DictionaryElementDto> Elements {
            get {
                return this._elements;
            }
        }
        
        /// <summary>
        /// Добавляет элемент словаря в список
        /// </summary>
        public void AddElement(DictionaryElementDto elementDto) {
            if (elementDto == null) {
                throw new System.ArgumentNullException("elementDto");
            }
            // DictionaryElementDto does not override Equals or GetHashCode, so the set compares by
            // reference. Two separate objects with the same name and value are both kept, and only
            // adding the same instance twice does nothing.
            if ((this._elements.Contains(elementDto) == false)) {
                this._elements.Add(elementDto);
            }
        }
        
        /// <summary>
        /// Удаляет элемент словаря из списка
        /// </summary>
        public void RemoveElement(DictionaryElementDto elementDto) {
            if (elementDto == null) {
                throw new System.ArgumentNullException("elementDto");
            }
            // Removing an instance that is not in the set leaves the set unchanged.
            if (this._elements.Contains(elementDto)) {
                this._elements.Remove(elementDto);
            }
        }
        
        /// <summary>
        /// Список категорий словаря дланных
        /// </summary>
        public IEnumerable<DictionaryCategoryDto> Categories {
            get {
                return this._categories;
            }
        }
        
        /// <summary>
        /// Добавляет категорию в список
        /// </summary>
        public void AddCategory(DictionaryCategoryDto category) {
            if (category == null) {
                throw new System.ArgumentNullException("category");
            }
            // The same identity rule as in AddElement applies: two category objects with equal Id
            // are both kept.
            if ((this._categories.Contains(category) == false)) {
                this._categories.Add(category);
            }
        }
        
        /// <summary>
        /// Удалает категорию из списка
        /// </summary>
        public void RemoveCategory(DictionaryCategoryDto category) {
            if (category == null) {
                throw new System.ArgumentNullException("category");
            }
            if (this._categories.Contains(category)) {
                this._categories.Remove(category);
            }
        }
        
        public override void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            // Elements and categories from an earlier read are dropped before the new content is
            // filled in.
            this._elements.Clear();
            this._categories.Clear();
            XmlHelper.ReadXmlTag(reader, () => {
                // Absent attributes give ErrorCode 0, an empty ErrorMessage and IsTruncated false.
                ErrorCode = (XmlHelper.ReadIntAttribute(reader, ErrorCodeAttribute, false) ?? 0);
                ErrorMessage = (XmlHelper.ReadStringAttribute(reader, ErrorMessageAttribute, false) ?? "");
                IsTruncated = (XmlHelper.ReadBoolAttribute(reader, IsTruncatedAttribute, false) ?? false);
            }, () => {
                // Elements and categories arrive in separate wrapper elements, and each is handled
                // only when the reader is positioned on its tag.
                if ((reader.LocalName == ElementsXmlTag)) {
                    XmlHelper.ReadXmlTag(reader, null, () => {
                        // Each nested ReadXml must move the reader past its el element, or this
                        // loop would not end.
                        while ((reader.LocalName == DictionaryElementDto.XmlTag)) {
                            DictionaryElementDto elementDto = new DictionaryElementDto();
                            elementDto.ReadXml(reader);
                            this.AddElement(elementDto);
                        }
                    });
                }
                if ((reader.LocalName == CategoriesXmlTag)) {
                    XmlHelper.ReadXmlTag(reader, null, () => {
                        // The same rule holds here: each DictionaryCategoryDto.ReadXml must
                        // advance past its cat element.
                        while ((reader.LocalName == DictionaryCategoryDto.XmlTag)) {
                            DictionaryCategoryDto category = new DictionaryCategoryDto();
                            category.ReadXml(reader);
                            this.AddCategory(category);
                        }
                    });
                }
            });
        }
        
        public override void WriteXml(System.Xml.XmlWriter writer) {
            if (writer == null) {
                throw new System.ArgumentNullException("writer");
            }
            XmlHelper.WriteXmlTag(writer, XmlTag, () => {
                // Only positive codes are written, so zero or negative values read back as 0.
                if ((ErrorCode > 0)) {
                    writer.WriteAttributeString(ErrorCodeAttribute, ErrorCode.ToString(CultureInfo.InvariantCulture));
                }
                if ((string.IsNullOrEmpty(ErrorMessage) == false)) {
                    writer.WriteAttributeString(ErrorMessageAttribute, ErrorMessage);
                }
                // Always written, as "True" or "False" from bool.ToString.
                writer.WriteAttributeString(IsTruncatedAttribute, IsTruncated.ToString());
                if (this._elements.Any<DictionaryElementDto>()) {
                    XmlHelper.WriteXmlTag(writer, ElementsXmlTag, () => {
                        // A list snapshot of the set is written in the set's enumeration order,
                        // which a HashSet does not promise to match insertion order.
                        List<DictionaryElementDto> elementsList = _elements.ToList();
                        for (int i = 0; (i < elementsList.Count); i = (i + 1)) {
                            elementsList[i].WriteXml(writer);
                        }
                    });
                }
                if (this._categories.Any<DictionaryCategoryDto>()) {
                    XmlHelper.WriteXmlTag(writer, CategoriesXmlTag, () => {
                        // The categories follow the same pattern as the elements: a list snapshot
                        // in set enumeration order.
                        List<DictionaryCategoryDto> categoriesList = _categories.ToList();
                        for (int i = 0; (i < categoriesList.Count); i = (i + 1)) {
                            categoriesList[i].WriteXml(writer);
                        }
                    });
                }
            });
        }
        
        private readonly HashSet<DictionaryElementDto> _elements = new HashSet<DictionaryElementDto>();
        private readonly HashSet<DictionaryCategoryDto> _categories = new HashSet<DictionaryCategoryDto>();
    }
}
