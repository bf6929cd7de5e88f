/*
 * Holds the server's answer to an activation request: the machine key and request id it answers,
 * the send time, the deposit and license type, an optional error code and message, and one
 * ActivationResponseDto per product. Product responses are kept in a private list where a later
 * response with the same ProductId replaces an earlier one. WriteXml produces an
 * activationResponse element with the scalar values as attributes and the products nested under
 * productResponses. ReadXml parses the same shape back, handing each product to
 * ActivationResponseDto.ReadXml and then AddProductResponse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace ERP.ProductLicensingServer.Messages {
    /// <summary>
    /// Ответ с перечнем лицензируемых продуктов для активированной машины
    /// </summary>
    public class ActivationResponseBodyDto : MessageBodyBase {
        
        public const string XmlTag = "activationResponse";
        public const string MachineKeyAttribute = "machineKey";
        public const string RequestIdAttribute = "requestId";
        public const string ResponseSendTimeAttribute = "responseSendTime";
        public const string ErrorCodeAttribute = "errorCode";
        public const string ErrorMessageAttribute = "errorMessage";
        public const string ProductResponsesXmlTag = "productResponses";
        public const string DepositTypeAttribute = "depositType";
        public const string LicenseTypeAttribute = "licenseType";
        
        /// <summary>
        /// Время отправки ответа
        /// </summary>
        public DateTime ResponseSendTime {
            get;
            set;
        }
        
        /// <summary>
        /// Машинный хэш, для которого выполнялся запрос
        /// </summary>
        public string MachineKey {
            get;
            set;
        }
        
        /// <summary>
        /// ID запроса, на которую формируется ответ
        /// </summary>
        public string RequestId {
            get;
            set;
        }
        
        /// <summary>
        /// Код ошибки
        /// </summary>
        public int ErrorCode {
            get; 
            set;
        }
        
        /// <summary>
        /// Описание ошибки
        /// </summary>
        public string ErrorMessage {
            get;
            set;
        }
        
        /// <summary>
        /// Приоритет для дочерних депозитариев: "group" - сначала групповые ключи, "user" - сначала пользовательские.
        /// В случае разных приоритетов, в дочернем будет использован ключ приоритета группы.         
        /// </summary>
        public string DepositType {
            get;
            set; 
        }
        
        /// <summary>
        /// Тип предпочтительной лицензии: "view" - лицензия по продукту, "desktop" - лицензия по пользователю в десктопном клиенте, "web" - лицензия по пользователю в веб-клиенте. 
        /// </summary>
        public string LicenseType {
            get; 
            set;
        }
        
        /// <summary>
        /// Перечень запрошенных лицензируемых продуктов
        /// </summary>
        public IEnumerable<ActivationResponseDto> ProductResponses {
            get {
                // A read-only view over the live list; additions go through AddProductResponse.
                return _productResponses.AsReadOnly();
            }
        }
        
        public void AddProductResponse(ActivationResponseDto productResponse) {
            if (productResponse == null) {
                throw new System.ArgumentNullException("productResponse");
            }
            // Replacement is keyed on ProductId, and the replacing entry is appended at the end of
            // the list, so order can change.
            ActivationResponseDto response = _productResponses.FirstOrDefault<ActivationResponseDto>(r => (r.ProductId == productResponse.ProductId));
            if ((response != null)) {
                _productResponses.Remove(response);
            }
            _productResponses.Add(productResponse);
        }
        
        public override void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            XmlHelper.ReadXmlTag(reader, () => {
                MachineKey = (XmlHelper.ReadStringAttribute(reader, MachineKeyAttribute, true) ?? "");
                RequestId = (XmlHelper.ReadStringAttribute(reader, RequestIdAttribute, true) ?? "");
                ResponseSendTime = (XmlHelper.ReadDateTimeAttribute(reader, ResponseSendTimeAttribute, true) ?? DateTime.MinValue);
                DepositType = (XmlHelper.ReadStringAttribute(reader, DepositTypeAttribute, false) ?? "");
                // An absent licenseType reads as "view". Because WriteXml skips an empty
                // LicenseType, an empty value that is written out comes back as "view".
                LicenseType = (XmlHelper.ReadStringAttribute(reader, LicenseTypeAttribute, false) ?? "view");
                // A missing errorCode reads as 0. WriteXml writes only codes above zero, so a code
                // of -5, for example, is not written and reads back as 0.
                ErrorCode = (XmlHelper.ReadIntAttribute(reader, ErrorCodeAttribute, false) ?? 0);
                ErrorMessage = (XmlHelper.ReadStringAttribute(reader, ErrorMessageAttribute, false) ?? "");
            }, () => {
                if ((reader.LocalName == ProductResponsesXmlTag)) {
                    XmlHelper.ReadXmlTag(reader, null, () => {
                        // Each nested ReadXml must move the reader past its element for this loop
                        // to end. Repeated ProductIds keep the last response read.
                        while ((reader.LocalName == ActivationResponseDto.XmlTag)) {
                            ActivationResponseDto productResponse = new ActivationResponseDto();
                            productResponse.ReadXml(reader);
                            AddProductResponse(productResponse);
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
                writer.WriteAttributeString(MachineKeyAttribute, (MachineKey ?? ""));
                writer.WriteAttributeString(RequestIdAttribute, (RequestId ?? ""));
                // The invariant culture keeps the date text independent of the server's locale.
                writer.WriteAttributeString(ResponseSendTimeAttribute, ResponseSendTime.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString(DepositTypeAttribute, DepositType);
                if (!string.IsNullOrEmpty(LicenseType)) {
                    writer.WriteAttributeString(LicenseTypeAttribute, LicenseType);
                }
                if ((ErrorCode > 0)) {
                    writer.WriteAttributeString(ErrorCodeAttribute, ErrorCode.ToString(CultureInfo.InvariantCulture));
                }
                // An empty message is left out, so it reads back as an empty string.
                if ((string.IsNullOrEmpty(ErrorMessage) == false)) {
                    writer.WriteAttributeString(ErrorMessageAttribute, ErrorMessage);
                }
                // No productResponses element is written when the list is empty.
                if (_productResponses.Any<ActivationResponseDto>()) {
                    XmlHelper.WriteXmlTag(writer, ProductResponsesXmlTag, () => {
                        foreach (ActivationResponseDto productResponse in _productResponses) {
                            productResponse.WriteXml(writer);
                        }
                    });
                }
            });
        }
        
        private readonly List<ActivationResponseDto> _productResponses = new List<ActivationResponseDto>();
    }
}
