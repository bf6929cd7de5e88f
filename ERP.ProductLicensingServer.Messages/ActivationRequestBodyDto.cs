/*
 * Builds the activation request a client sends for its machine. The constructor stamps it with the
 * local machine name, machine key, a new request id, the send time, UI culture, user and client
 * IP, and callers then add one ActivationProductRequestDto per product. Product entries sit in a
 * private list keyed by ProductKey, so a second entry for the same key replaces the first.
 * WriteXml emits an activationRequest element with those values as attributes and the products
 * nested under productRequests. ReadXml rebuilds the object from that shape, reusing
 * ActivationProductRequestDto.ReadXml and AddProductRequest for each product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;

namespace ERP.ProductLicensingServer.Messages {
    
    /// <summary>
    /// Запрос перечня лицензируемых продуктов для активированной машины
    /// </summary>
    public class ActivationRequestBodyDto : MessageBodyBase {
        
        public ActivationRequestBodyDto() : base() {
            MachineName = Environment.MachineName;
            MachineKey = EnvironmentHelper.CurrentMachineKey();
            RequestId = Guid.NewGuid().ToString();
            // Local time, not UTC; WriteXml later formats it with the invariant culture.
            RequestSendTime = DateTime.Now;
            MachineUICulture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // Joined with a forward slash, so domain DOMAIN and user name user give "DOMAIN/user".
            UserName = Environment.UserDomainName + "/" + Environment.UserName;
            try {
                ClientIp = Utilities.HttpService.Default.GetIp();                
            }
            catch (Exception) {
                // A failing IP lookup does not stop construction; the literal text "null" is
                // stored instead, so ClientIp is not left as a null reference.
                ClientIp = "null";
            }
        }
        
        public const string XmlTag = "activationRequest";
        public const string MachineNameAttribute = "machineName";
        public const string MachineKeyAttribute = "machineKey";
        public const string RequestIdAttribute = "requestId";
        public const string MachineUICultureAttribute = "machineUICulture";
        public const string UserNameAttribute = "userName";
        public const string RequestSendTimeAttribute = "requestSendTime";
        public const string ProductRequestsXmlTag = "productRequests";
        /// <summary>
        /// Unlike the other attribute names, this one starts with a capital letter.
        /// </summary>
        public const string ClientIpAttribute = "ClientIp";
        
        /// <summary>
        /// Название машины, с которой производится запрос
        /// </summary>
        public string MachineName {
            get;
            set;
        }
        
        /// <summary>
        /// Уникальный идентификатор запроса
        /// </summary>
        public string RequestId {
            get;
            set;
        }
        
        /// <summary>
        /// Ключ машины (машинный код), с которой производится запрос
        /// </summary>
        public string MachineKey {
            get;
            set;
        }
        
        /// <summary>
        /// Имя пользователя, с под которым выполняется запрос. Добавляется для целей отладки и мониторинга
        /// </summary>
        public string UserName {
            get;
            set;
        }
        
        /// <summary>
        /// Код культуры клиентской машины
        /// </summary>
        public string MachineUICulture {
            get;
            set;
        }
        
        /// <summary>
        /// Время запроса активаци. Добавляется для целей отладки и мониторинга
        /// </summary>
        public DateTime RequestSendTime {
            get;
            set;
        }
        
        /// <summary>
        /// Ip клиента, с которого производится обращение.
        /// </summary>
        public string ClientIp {
            get; 
            set;
        }
        
        /// <summary>
        /// Перечень запрошенных продуктов для лицензирования
        /// </summary>
        public IEnumerable<ActivationProductRequestDto> ProductRequests {
            get {
                // Callers get a read-only wrapper over the live list, so changes have to go
                // through AddProductRequest.
                return _productRequests.AsReadOnly();
            }
        }
        
        public void AddProductRequest(ActivationProductRequestDto productRequest) {
            if (productRequest == null) {
                throw new System.ArgumentNullException("productRequest");
            }
            // Matching uses string equality on ProductKey, so two entries whose keys are both null
            // also count as the same product.
            ActivationProductRequestDto request = _productRequests.FirstOrDefault<ActivationProductRequestDto>(p => (p.ProductKey == productRequest.ProductKey));
            if ((request != null)) {
                _productRequests.Remove(request);
            }
            // The new entry goes to the end, so a replacement changes the order: with A and B
            // present, adding another A leaves B then A.
            _productRequests.Add(productRequest);
        }
        
        public override void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            // Cleared first so that reading into a used instance does not merge old and new
            // product entries.
            _productRequests.Clear();
            XmlHelper.ReadXmlTag(reader, () => {
                // Missing values become empty strings, or DateTime.MinValue for the send time,
                // instead of null.
                MachineName = (XmlHelper.ReadStringAttribute(reader, MachineNameAttribute, true) ?? "");
                MachineKey = (XmlHelper.ReadStringAttribute(reader, MachineKeyAttribute, true) ?? "");
                RequestId = (XmlHelper.ReadStringAttribute(reader, RequestIdAttribute, true) ?? "");
                UserName = (XmlHelper.ReadStringAttribute(reader, UserNameAttribute, false) ?? "");
                MachineUICulture = (XmlHelper.ReadStringAttribute(reader, MachineUICultureAttribute, true) ?? "");
                RequestSendTime = (XmlHelper.ReadDateTimeAttribute(reader, RequestSendTimeAttribute, true) ?? DateTime.MinValue);
            }, () => {
                // Only a productRequests child is handled; this delegate does nothing for other
                // children.
                if ((reader.LocalName == ProductRequestsXmlTag)) {
                    XmlHelper.ReadXmlTag(reader, null, () => {
                        // The loop stops only when the current node is no longer a
                        // productActivationRequest element, so each nested ReadXml must move the
                        // reader past its own element. Entries repeating a ProductKey collapse to
                        // the last one read.
                        while ((reader.LocalName == ActivationProductRequestDto.XmlTag)) {
                            ActivationProductRequestDto request = new ActivationProductRequestDto();
                            request.ReadXml(reader);
                            AddProductRequest(request);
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
                writer.WriteAttributeString(MachineNameAttribute, (MachineName ?? ""));
                writer.WriteAttributeString(MachineKeyAttribute, (MachineKey ?? ""));
                writer.WriteAttributeString(RequestIdAttribute, (RequestId ?? ""));
                writer.WriteAttributeString(UserNameAttribute, (UserName ?? ""));
                writer.WriteAttributeString(MachineUICultureAttribute, (MachineUICulture ?? ""));
                // The invariant culture gives a fixed MM/dd/yyyy HH:mm:ss form, so the text does
                // not depend on the sender's locale.
                writer.WriteAttributeString(RequestSendTimeAttribute, RequestSendTime.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString(ClientIpAttribute, ClientIp.ToString());
                // The productRequests wrapper is left out entirely when no products were added.
                if (_productRequests.Any<ActivationProductRequestDto>()) {
                    XmlHelper.WriteXmlTag(writer, ProductRequestsXmlTag, () => {
                        foreach (ActivationProductRequestDto productRequest in _productRequests) {
                            productRequest.WriteXml(writer);
                        }
                    });
                }
            });
        }
        
        private readonly List<ActivationProductRequestDto> _productRequests = new List<ActivationProductRequestDto>();
    }
}
