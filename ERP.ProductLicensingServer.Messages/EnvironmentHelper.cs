/*
 * Builds strings that identify the current Windows machine from the system volume, the registry
 * and WMI hardware data. CurrentMachineKey hashes the machine name with processor and base-board
 * identifiers through GetMachineHash and caches the result for the process. HddSerialNumber and
 * CryptographyId are separate alternatives that return prefixed identifiers, or null on failure.
 */
namespace ERP.ProductLicensingServer.Messages {
    using System;
    using System.IO;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using Microsoft.Win32;

    public static class EnvironmentHelper {
        [DllImport("kernel32.dll")]
        public static extern int GetVolumeInformation(
            string strPathName,
            StringBuilder strVolumeNameBuffer,
            int lngVolumeNameSize,
            out int lngVolumeSerialNumber,
            out int lngMaximumComponentLength,
            out int lngFileSystemFlags,
            StringBuilder strFileSystemNameBuffer,
            int lngFileSystemNameSize);

        /// <summary>
        /// Asks Windows for the serial of the volume holding the system directory. A zero return
        /// means failure and gives null. Otherwise the serial is written as a signed decimal, so a
        /// serial with the high bit set yields "hdd_-" followed by digits.
        /// </summary>
        public static string HddSerialNumber() {
            var volumeLabel = new StringBuilder(256);
            int volumeSerialNumber;
            int maximumComponentLength;
            int fileSystemFlags;
            var fileSystemName = new StringBuilder(256);
            var res = GetVolumeInformation(
                Path.GetPathRoot(Environment.SystemDirectory),
                volumeLabel,
                256,
                out volumeSerialNumber,
                out maximumComponentLength,
                out fileSystemFlags,
                fileSystemName,
                256);

            return res != 0 ? "hdd_" + volumeSerialNumber : null;
        }

        /// <summary>
        /// Tries MachineGuid in the 64-bit registry view, then in the 32-bit view; "default" is the
        /// fallback value, so an absent entry is recognised and skipped. The first real value is
        /// returned with a "crypt_" prefix, while no value or an argument, access or security
        /// exception gives null.
        /// </summary>
        public static string CryptographyId() {
            try {
                using (var baseKey64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var baseKey32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {

                    using var key64 = baseKey64.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography", RegistryKeyPermissionCheck.ReadSubTree);
                    using var key32 = baseKey32.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography", RegistryKeyPermissionCheck.ReadSubTree);
                    var machineGuid = key64?.GetValue("MachineGuid", "default");
                    var machineGuid32 = key32?.GetValue("MachineGuid", "default");

                    if (machineGuid != null && machineGuid.ToString() != "default")
                        return "crypt_" + machineGuid.ToString();
                    if (machineGuid32 != null && machineGuid32.ToString() != "default")
                        return "crypt_" + machineGuid32.ToString();

                    key64?.Close();
                    key64?.Dispose();
                    key32?.Close();
                    key32?.Dispose();
                }
            }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (System.Security.SecurityException) { }

            return null;
        }
        
        /// <summary>
        /// isThreadSafe true makes concurrent first callers share one computation. The machine-name
        /// and user-name pair is used only when GetMachineHash returns null.
        /// </summary>
        static readonly System.Lazy<string> _cachedMachineHash = new System.Lazy<string>(
            () => (GetMachineHash() ?? (Environment.MachineName + "-" + Environment.UserName)),
            true); // Вычислить хэш-сумму машины единожды при первом вызове метода CurrentMachineKey.
        public static string CurrentMachineKey() {
            return _cachedMachineHash.Value;
        }

        /// <summary>
        /// Чтение Hash-суммы процессора для генерации сообщений акивации
        /// </summary>
        public static string GetMachineHash() {
            return GetHash(Environment.MachineName + CpuId() + BaseBoardId());
        }

        /// <summary>
        /// MD5 of the ASCII bytes of value, with each of the 16 hash bytes written as two lowercase
        /// hex digits, so the result is 32 characters; a byte 0x0A becomes "0a". Non-ASCII
        /// characters turn into "?" before hashing.
        /// </summary>
        private static string GetHash(string value) {
            var encoding = new ASCIIEncoding();

            var byteValue = encoding.GetBytes(value);

            var crypto = new MD5CryptoServiceProvider();
            var bytesHashValue = crypto.ComputeHash(byteValue);

            var resString = string.Empty;

            foreach (var currByte in bytesHashValue) {
                resString += currByte.ToString("x2");
            }

            return resString;
        }

        /// <summary>
        /// Returns the property from the first WMI instance whose value converts to text, or an
        /// empty string. An instance whose property is null throws inside the try, is skipped, and
        /// the loop moves to the next instance.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty) {
            var result = string.Empty;

            using var mc = new ManagementClass(wmiClass);
            using var moc = mc.GetInstances();
            foreach (var mo in moc) {
                if (result == string.Empty) {
                    try {
                        result = mo[wmiProperty].ToString();
                        break;
                    }
                    catch { }
                    finally { mo.Dispose(); }
                }
            }

            return result;
        }

        /// <summary>
        /// Falls back step by step: UniqueId, then ProcessorId, then Name (or Manufacturer if Name
        /// is empty) with MaxClockSpeed appended. With empty UniqueId and ProcessorId, Name "X" and
        /// speed 3000 give "X3000".
        /// </summary>
        private static string CpuId() {
            var result = Identifier("Win32_Processor", "UniqueId");
            if (result == "") {
                result = Identifier("Win32_Processor", "ProcessorId");
                if (result == "") {
                    result = Identifier("Win32_Processor", "Name");
                    if (result == "") {
                        result = Identifier("Win32_Processor", "Manufacturer");
                    }
                    result += Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return result;
        }

        /// <summary>
        /// Concatenates four base-board properties with no separator; absent ones add nothing, so
        /// the result can be empty.
        /// </summary>
        private static string BaseBoardId() {
            var result = Identifier("Win32_BaseBoard", "Model");
            result += Identifier("Win32_BaseBoard", "Manufacturer");
            result += Identifier("Win32_BaseBoard", "Name");
            result += Identifier("Win32_BaseBoard", "SerialNumber");
            return result;
        }
    }
}
