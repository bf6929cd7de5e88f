/*
 * Describes an update request as one updateRequest element whose data are attributes, carried
 * through the MessageBodyBase string, zip or encrypted forms. The constructor fills in this
 * machine's name, the cached key from EnvironmentHelper.CurrentMachineKey and the current UI
 * culture, and selects the Stable package type. ReadXml then overwrites all of these from the
 * received element. Dates use the invariant culture on both sides, so writing and reading agree.
 */
namespace ERP.ProductLicensingServer.Messages {
    using System;
    using System.Globalization;
    using System.Xml;

    public class UpdateRequestBodyDto : MessageBodyBase {
        public const string XmlTag = "updateRequest";
        public const string MachineNameAttribute = "machineName";
        public const string MachineKeyAttribute = "machineKey";
        public const string MachineUICultureAttribute = "machineUICulture";
        public const string LicenseKeyStrAttribute = "licenseKey";
        public const string PackageTypeCodeAttribute = "packageType";
        public const string InstalledPackageDateAttribute = "currentPackageDate";
        public string MachineName { get; set; }

        public string MachineKey { get; set; }

        public string MachineUICulture { get; set; }

        public string LicenseKeyStr { get; set; }
        /// <summary>
        /// Код запрошенного пакета 
        /// <see cref="PackageTypeCodes"/>
        /// </summary>
        public int PackageTypeCode { get; set; }

        /// <summary>
        /// Дата-время установленного пакета. Нужна для выбора обновлений среди инкрементальных пакетов
        /// </summary>
        public DateTime? InstalledPackageDate { get; set; }

        /// <summary>
        /// The first construction in a process triggers the WMI hashing behind CurrentMachineKey;
        /// later constructions reuse the cached key.
        /// </summary>
        public UpdateRequestBodyDto() {
            MachineName = Environment.MachineName;
            MachineKey = EnvironmentHelper.CurrentMachineKey();
            MachineUICulture = CultureInfo.CurrentUICulture.Name;
            PackageTypeCode = (int)PackageTypeCodes.Stable;
        }
        public override void ReadXml(XmlReader reader) {
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }

            reader.ReadXmlTag( () => {
                // These three are required, so an empty or missing value throws ArgumentException
                // and ReadXmlFromString returns false. When absent, licenseKey becomes empty,
                // packageType becomes 0 (Stable) and currentPackageDate becomes null.
                MachineName = XmlHelper.ReadStringAttribute(reader, MachineNameAttribute) ?? "";
                MachineKey = XmlHelper.ReadStringAttribute(reader, MachineKeyAttribute) ?? "";
                MachineUICulture = XmlHelper.ReadStringAttribute(reader, MachineUICultureAttribute) ?? "";
                LicenseKeyStr = XmlHelper.ReadStringAttribute(reader, LicenseKeyStrAttribute, false) ?? "";
                PackageTypeCode = XmlHelper.ReadIntAttribute(reader, PackageTypeCodeAttribute, false).GetValueOrDefault();
                InstalledPackageDate = XmlHelper.ReadDateTimeAttribute(reader, InstalledPackageDateAttribute, false);
            }, null);
        }

        public override void WriteXml(XmlWriter writer) {
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }

            writer.WriteXmlTag(XmlTag, () => {
                writer.WriteAttributeString(MachineNameAttribute, MachineName?? "");
                writer.WriteAttributeString(MachineKeyAttribute, MachineKey ?? "");
                writer.WriteAttributeString(MachineUICultureAttribute, MachineUICulture ?? "");
                // The license key is omitted when empty, and ReadXml reads its absence back as an
                // empty string.
                if (!string.IsNullOrEmpty(LicenseKeyStr)) {
                    writer.WriteAttributeString(LicenseKeyStrAttribute, LicenseKeyStr ?? "");
                }
                writer.WriteAttributeString(PackageTypeCodeAttribute, PackageTypeCode.ToString(CultureInfo.InvariantCulture));
                // Left out when null, which ReadXml turns back into null; the invariant-culture
                // text keeps whole seconds only.
                if (InstalledPackageDate != null) {
                    writer.WriteAttributeString(InstalledPackageDateAttribute, InstalledPackageDate.Value.ToString(CultureInfo.InvariantCulture));
                }
            });
        }
    }
}
