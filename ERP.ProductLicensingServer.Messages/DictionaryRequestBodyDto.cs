using System;
using System.Xml;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Запрос на получение словаря данных.
    /// </summary>
    public class DictionaryRequestBodyDto : MessageBodyBase {
        
        /// <summary>
        /// Defaults here must match the fallbacks in ReadXml, because WriteXml leaves out
        /// getCategories, getElements and the other optional attributes when they hold these
        /// values.
        /// </summary>
        public DictionaryRequestBodyDto() : base() {
            MachineName = Environment.MachineName;
            MachineKey = EnvironmentHelper.CurrentMachineKey();
            MachineUICulture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            ReadCategories = false;
            ReadElements = true;
            Language = RussianLanguage;
        }
        
        public const string XmlTag = "dictionaryRequest";
        public const string MachineNameAttribute = "machineName";
        public const string MachineKeyAttribute = "machineKey";
        public const string MachineUICultureAttribute = "machineUICulture";
        public const string LicenseKeyStrAttribute = "licenseKey";
        public const string DictionaryIdAttribute = "dictionaryId";
        public const string CategoryIdAttribute = "categoryId";
        public const string SearchFilterAttribute = "searchFilter";
        public const string GetCategoriesAttribute = "getCategories";
        public const string GetElementsAttribute = "getElements";
        public const string LanguageAttribute = "language";
        
        public const string RussianLanguage = "ru";
        public const string EnglishLanguage = "en";
        
        /// <summary>
        /// Название машины, с которой производится запрос
        /// </summary>
        public string MachineName   {
            get;
            set;
        }
        
        /// <summary>
        /// Ключ машины (машинный код), с которой производится запрос
        /// </summary>
        public string MachineKey   {
            get;
            set;
        }
        
        /// <summary>
        /// Код культуры клиентской машины
        /// </summary>
        public string MachineUICulture
        {
            get;
            set;
        }
        
        /// <summary>
        /// Строковый ключ лицензии, использующий для запроса.
        /// Чаще всего ключ получается с использованием 3ххх-ключа, также есть возможность использования 1хх и 2ххх ключей,
        /// но результат всегда будет браться исходя из 3ххх ключа.
        /// Если ключ равен null или пустому значению, выполняется попытка получения данных с ключом дружественной базы.
        /// Если и он не найден возвращается ошибка.
        /// </summary>
        public string LicenseKeyStr
        {
            get;
            set;
        }
        
        /// <summary>
        /// Уникальный идентификатор запрашиваемого словаря.
        /// </summary>
        public Guid DictionaryId   {
            get;
            set;
        }
        
        /// <summary>
        /// Необязательный параметра. Запрошенные категории верхнего уровня будут содержать только дочернии категории и элементы данного родителя.
        /// Если null, ответ будет включать все категории верхнего уровня и все элементы в них. Если значение присутствует, это должен
        /// быть идентификатор существующей категории или элемента.
        /// </summary>
        public Guid? CategoryId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Анализируется основная строка элемента, и возвращаются только те элементы, которые соответствуют строке поиска. Все категории / элементы, которые
        /// возвращаются в ответе, заполняются как обычно, без анализа SearchFilter.
        /// В большинстве случаев требуется заполнение категорий для рекурсивного представления категорий для некоторых отображений (например, деревья).
        /// </summary>
        public string SearchFilter   {
            get;
            set;
        }
        
        /// <summary>
        /// Искать ли категории
        /// </summary>
        public bool ReadCategories
        {
            get;
            set;
        }
        
        /// <summary>
        /// Искать ли элементы
        /// </summary>
        public bool ReadElements
        {
            get;
            set;
        }
        
        /// <summary>
        /// Язык запрашиваемых данных
        /// </summary>
        public string Language
        {
            get;
            set;
        }
        
        /// <summary>
        /// Machine name, key, culture and dictionary id are required. The other attributes fall
        /// back to the constructor's defaults, so a request written with default flags and language
        /// reads back the same.
        /// </summary>
        public override void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            XmlHelper.ReadXmlTag(reader, () => {
                MachineName = (XmlHelper.ReadStringAttribute(reader, MachineNameAttribute, true) ?? "");
                MachineKey = (XmlHelper.ReadStringAttribute(reader, MachineKeyAttribute, true) ?? "");
                MachineUICulture = (XmlHelper.ReadStringAttribute(reader, MachineUICultureAttribute, true) ?? "");
                // A missing license key reads as an empty string, not null.
                LicenseKeyStr = (XmlHelper.ReadStringAttribute(reader, LicenseKeyStrAttribute, false) ?? "");
                DictionaryId = (XmlHelper.ReadGuidAttribute(reader, DictionaryIdAttribute, true) ?? Guid.Empty);
                // Left null when the attribute is absent, which requests all top-level categories.
                CategoryId = XmlHelper.ReadGuidAttribute(reader, CategoryIdAttribute, false);
                SearchFilter = (XmlHelper.ReadStringAttribute(reader, SearchFilterAttribute, false) ?? "");
                ReadCategories = (XmlHelper.ReadBoolAttribute(reader, GetCategoriesAttribute, false) ?? false);
                // An absent getElements means true, because the writer only emits it when it is
                // false.
                ReadElements = (XmlHelper.ReadBoolAttribute(reader, GetElementsAttribute, false) ?? true);
                Language = (XmlHelper.ReadStringAttribute(reader, LanguageAttribute, false) ?? RussianLanguage);
            }, null);
        }
        
        /// <summary>
        /// Optional attributes are written only when they differ from the reader's defaults. Change
        /// both methods together, or values that are left out will read back differently.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer) {
            if (writer == null) {
                throw new System.ArgumentNullException("writer");
            }
            XmlHelper.WriteXmlTag(writer, XmlTag, () => {
                writer.WriteAttributeString(MachineNameAttribute, (MachineName ?? ""));
                writer.WriteAttributeString(MachineKeyAttribute, (MachineKey ?? ""));
                writer.WriteAttributeString(MachineUICultureAttribute, (MachineUICulture ?? ""));
                // Null and empty keys both produce no attribute, and the reader turns that into an
                // empty string.
                if (!string.IsNullOrEmpty(LicenseKeyStr)) {
                    writer.WriteAttributeString(LicenseKeyStrAttribute, (LicenseKeyStr ?? ""));
                }
                // Always written, Guid.Empty included, because the reader requires this attribute.
                writer.WriteAttributeString(DictionaryIdAttribute, DictionaryId.ToString());
                if (CategoryId.HasValue) {
                    writer.WriteAttributeString(CategoryIdAttribute, CategoryId.Value.ToString());
                }
                if (!string.IsNullOrEmpty(SearchFilter)) {
                    writer.WriteAttributeString(SearchFilterAttribute, SearchFilter);
                }
                // Only true is emitted, since false is what the reader assumes when the attribute
                // is absent.
                if (ReadCategories) {
                    writer.WriteAttributeString(GetCategoriesAttribute, ReadCategories.ToString());
                }
                if (!ReadElements) {
                    writer.WriteAttributeString(GetElementsAttribute, ReadElements.ToString());
                }
                // A null Language is sent as "ru", the same default the reader applies.
                writer.WriteAttributeString(LanguageAttribute, (Language ?? RussianLanguage));
            });
        }
    }
}
