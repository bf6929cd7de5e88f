/*
 * Carries the outcome of a product activation as a single productActivationResponse element whose
 * fields are all attributes. ActivationErrorCodes lists the numeric codes for that outcome: 0 for
 * success and 1001 to 1010 for failures. WriteXml emits the element through XmlHelper.WriteXmlTag.
 * ReadXml fills the properties from the attributes of the element the reader is on, then moves
 * past it. The class implements IXmlSerializable itself rather than deriving from MessageBodyBase,
 * so it has none of that base's string, zip or encryption helpers.
 */
namespace ERP.ProductLicensingServer.Messages {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class ActivationResponseDto : IXmlSerializable {
        public const string XmlTag = "productActivationResponse";
        public const string ProductIdAttribute = "productId";
        public const string IsActivatedAttribute = "isActivated";
        public const string ErrorCodeAttribute = "errorCode";
        public const string ErrorMessageAttribute = "errorMessage";
        public const string ActivationEndDateAttribute = "endDate";

        public string ProductId { get; set; }
        public bool IsActivated { get; set; }
        public DateTime? ActivationEndDate { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public void ReadXml(XmlReader reader) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            // productId and isActivated rely on the helpers' required default, so a missing or
            // empty value throws ArgumentException. The three optional attributes fall back to an
            // empty string, 0 and null.
            reader.ReadXmlTag( () => {         
                ProductId = XmlHelper.ReadStringAttribute(reader, ProductIdAttribute) ?? "";
                IsActivated = XmlHelper.ReadBoolAttribute(reader, IsActivatedAttribute).GetValueOrDefault();
                ActivationEndDate = XmlHelper.ReadDateTimeAttribute(reader, ActivationEndDateAttribute, false);
                ErrorCode = XmlHelper.ReadIntAttribute(reader, ErrorCodeAttribute, false).GetValueOrDefault();
                ErrorMessage = XmlHelper.ReadStringAttribute(reader, ErrorMessageAttribute, false) ?? "";
            }, null);
        }

        public void WriteXml(XmlWriter writer) {
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }

            writer.WriteXmlTag(XmlTag, () => {
                writer.WriteAttributeString(ProductIdAttribute, ProductId?? "");
                // bool.ToString gives "True" or "False", and bool.TryParse in ReadBoolAttribute
                // accepts either case, so the value reads back unchanged.
                writer.WriteAttributeString(IsActivatedAttribute, IsActivated.ToString());
                if (ActivationEndDate != null) {
                    // Invariant-culture text carries no fractional seconds or zone, so a value
                    // read back has whole seconds and Unspecified kind. The attribute is left out
                    // when null, which ReadXml turns back into null.
                    writer.WriteAttributeString(ActivationEndDateAttribute, ActivationEndDate.Value.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString(ErrorCodeAttribute, ErrorCode.ToString(CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(ErrorMessage)) {
                    writer.WriteAttributeString(ErrorMessageAttribute, ErrorMessage);
                }
            });
        }

        public XmlSchema GetSchema() {
            return null;
        }
    }

    /// <summary>
    /// Описывает коды завершения активации
    /// </summary>
    public enum ActivationErrorCodes {
        /// <summary>
        /// Все успешно
        /// </summary>
        NoError = 0,
        /// <summary>
        /// В сообщении не найдены нужные данные
        /// </summary>
        BadMessageFormat = 1001,
        /// <summary>
        /// Код переданного ПО не найден в списке допустимых
        /// </summary>
        IncorrectProductId = 1002,
        /// <summary>
        /// Код ключа лицензии не найден
        /// </summary>
        IncorrectLicenseKey = 1003,
        LicenseKeyIsDeactivated = 1004,
        PolicyActivationFailure = 1005,
        ActivationWasBlocked = 1006,
        ContractNotFound = 1007,
        EmptyKey = 1008,
        MaxActivationsExceeded = 1009,
        KeyHasExpired = 1010,
    }
}
