/*
 * Carries one product's entry inside an activation request and maps it to and from a single
 * productActivationRequest XML element through the XmlHelper tag routines. ReadXml fills the three
 * properties from attributes only. WriteXml emits the same attributes but leaves out the license
 * key when it is empty and the withdraw flag when it is false, so a false flag and an absent
 * attribute mean the same thing.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ERP.ProductLicensingServer.Messages {
    public class ActivationProductRequestDto : IXmlSerializable {
        
        public ActivationProductRequestDto() {
            // Set explicitly so a new instance matches what ReadXml yields when the
            // withdrawActivation attribute is absent.
            WithdrawActivation = false;
        }
        
        public const string XmlTag = "productActivationRequest";
        /// <summary>
        /// The names cross over: the "productId" attribute holds ProductKey, and the "productKey"
        /// attribute below holds LicenseKeyStr.
        /// </summary>
        public const string ProductIdAttribute = "productId";
        public const string ProductKeyAttribute = "productKey";
        public const string WithdrawActivationAttribute = "withdrawActivation";
        
        /// <summary>
        /// Уникальный ключ лицензируемого продукта
        /// </summary>
        public string ProductKey {
            get;
            set;
        }
        
        public string LicenseKeyStr {
            get;
            set;
        }
        
        /// <summary>
        /// Отозвать ли активацию лицензии на этой машине
        /// </summary>
        public bool WithdrawActivation {
            get;
            set;
        }
        
        public void ReadXml(System.Xml.XmlReader reader) {
            if (reader == null) {
                throw new System.ArgumentNullException("reader");
            }
            // Only attributes are read; the null second delegate means no child content is handled
            // for this element.
            XmlHelper.ReadXmlTag(reader, () => {
                ProductKey = XmlHelper.ReadStringAttribute(reader, ProductIdAttribute, true);
                LicenseKeyStr = XmlHelper.ReadStringAttribute(reader, ProductKeyAttribute, false);
                // A nullable result becomes false when the attribute is missing, which matches
                // WriteXml writing it only when true.
                WithdrawActivation = (XmlHelper.ReadBoolAttribute(reader, WithdrawActivationAttribute, false) ?? false);
            }, null);
        }
        
        public void WriteXml(System.Xml.XmlWriter writer) {
            if (writer == null) {
                throw new System.ArgumentNullException("writer");
            }
            XmlHelper.WriteXmlTag(writer, XmlTag, () => {
                writer.WriteAttributeString(ProductIdAttribute, (ProductKey ?? ""));
                // A null or empty LicenseKeyStr produces no productKey attribute at all rather
                // than an empty one.
                if (!string.IsNullOrEmpty(LicenseKeyStr)) {
                    writer.WriteAttributeString(ProductKeyAttribute, (LicenseKeyStr ?? ""));
                }
                if (WithdrawActivation) {
                    // bool.ToString gives "True", the only value this branch can write.
                    writer.WriteAttributeString(WithdrawActivationAttribute, WithdrawActivation.ToString());
                }
            });
        }
        
        public XmlSchema GetSchema() {
            // No schema is supplied; the XML shape is defined only by ReadXml and WriteXml.
            return null;
        }
    }
}
