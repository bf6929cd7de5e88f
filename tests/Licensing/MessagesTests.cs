/*
 * Round-trips the licensing message bodies through their encoded-string, XML and zipped forms and
 * checks which inputs the readers refuse. Each test writes a populated DTO, reads it into a fresh
 * or already-filled instance and compares fields. It then feeds malformed text that must make the
 * reader return false rather than throw; null arguments throw instead. The last test pins the
 * machine key format and checks that the key is stable across calls.
 */
using System;
using System.Linq;
using ERP.ProductLicensingServer.Messages;
using Xunit;

namespace Tests.Licensing
{
    public class MessagesTests
    {
        /// <summary>
        /// Drops sub-second ticks, since the send time read back keeps only whole seconds; for
        /// example, 10:15:30.750 becomes 10:15:30.
        /// </summary>
        private static DateTime Seconds(DateTime t) => new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond);

        [Fact]
        public void ActivationRequest_EncodedWithKey_DecodesIntoNewObject()
        {
            var request = new ActivationRequestBodyDto();
            request.AddProductRequest(new ActivationProductRequestDto { ProductKey = "A", LicenseKeyStr = "old" });
            request.AddProductRequest(new ActivationProductRequestDto { ProductKey = "B", WithdrawActivation = true });
            // This second request for key A replaces the first one and is placed after B, which is
            // why the decoded list is B then A, with the new license key.
            request.AddProductRequest(new ActivationProductRequestDto { ProductKey = "A", LicenseKeyStr = "new" });
            var encoded = request.EncodeToString("s3cret");

            var decoded = new ActivationRequestBodyDto();
            // Decoding needs the same key that was used to encode, and it reports success as a
            // bool.
            Assert.True(decoded.DecodeFromString(encoded, "s3cret"));
            Assert.Equal(request.MachineName, decoded.MachineName);
            Assert.Equal(request.MachineKey, decoded.MachineKey);
            Assert.Equal(request.RequestId, decoded.RequestId);
            Assert.Equal(request.UserName, decoded.UserName);
            Assert.Equal(request.MachineUICulture, decoded.MachineUICulture);
            Assert.Equal(Seconds(request.RequestSendTime), decoded.RequestSendTime);
            Assert.Equal(new[] { "B:True:", "A:False:new" },
                decoded.ProductRequests.Select(p => $"{p.ProductKey}:{p.WithdrawActivation}:{p.LicenseKeyStr}"));

            // A wrong key, an empty key and non-base64 input each make decoding return false
            // instead of throwing.
            Assert.False(new ActivationRequestBodyDto().DecodeFromString(encoded, "wrong"));
            Assert.False(new ActivationRequestBodyDto().DecodeFromString(encoded, ""));
            Assert.False(new ActivationRequestBodyDto().DecodeFromString("not base64", "s3cret"));
            Assert.Throws<ArgumentNullException>(() => request.EncodeToString(null));
        }

        [Fact]
        public void ActivationResponse_KeepsProductResponsesAndErrorCodes()
        {
            var response = new ActivationResponseBodyDto
            {
                MachineKey = "m", RequestId = "r", ResponseSendTime = new DateTime(2025, 3, 4, 5, 6, 7),
                ErrorCode = (int)ActivationErrorCodes.PolicyActivationFailure, ErrorMessage = "policy", DepositType = "group",
            };
            response.AddProductResponse(new ActivationResponseDto { ProductId = "A", IsActivated = true, ActivationEndDate = new DateTime(2030, 1, 2) });
            response.AddProductResponse(new ActivationResponseDto { ProductId = "B", ErrorCode = (int)ActivationErrorCodes.KeyHasExpired, ErrorMessage = "expired" });

            var read = new ActivationResponseBodyDto();
            Assert.True(read.DecodeFromString(response.EncodeToString("k"), "k"));
            // LicenseType was never set and reads back as view; the policy error code reads back
            // as 1005.
            Assert.Equal(("m", "r", new DateTime(2025, 3, 4, 5, 6, 7), 1005, "policy", "group", "view"),
                (read.MachineKey, read.RequestId, read.ResponseSendTime, read.ErrorCode, read.ErrorMessage, read.DepositType, read.LicenseType));
            // Product A's unset error code prints as 0 and its null message as empty; B's unset
            // end date formats as empty.
            Assert.Equal(new[] { "A:True:2030-01-02:0:", "B:False::1010:expired" },
                read.ProductResponses.Select(p => $"{p.ProductId}:{p.IsActivated}:{p.ActivationEndDate:yyyy-MM-dd}:{p.ErrorCode}:{p.ErrorMessage}"));

            // isActivated is required in a product response
            Assert.False(new ActivationResponseBodyDto().ReadXmlFromString(
                "<activationResponse machineKey='m' requestId='r' responseSendTime='01/01/2025 00:00:00'><productResponses><productActivationResponse productId='A' /></productResponses></activationResponse>"));
        }

        [Fact]
        public void DictionaryRequest_LeavesDefaultsOutAndReadsThemBack()
        {
            var request = new DictionaryRequestBodyDto { DictionaryId = Guid.NewGuid() };
            var xml = request.WriteXmlToString();
            Assert.DoesNotContain("getCategories", xml);
            Assert.DoesNotContain("getElements", xml);
            // The reader is pre-filled with non-default values to show that fields absent from the
            // XML are reset, not kept: ReadCategories becomes false, ReadElements true, Language
            // ru and LicenseKeyStr empty.
            var read = new DictionaryRequestBodyDto { ReadCategories = true, ReadElements = false, Language = "en" };
            Assert.True(read.ReadXmlFromString(xml));
            Assert.Equal((request.DictionaryId, (Guid?)null, false, true, "ru", ""),
                (read.DictionaryId, read.CategoryId, read.ReadCategories, read.ReadElements, read.Language, read.LicenseKeyStr));

            request = new DictionaryRequestBodyDto
            {
                DictionaryId = Guid.NewGuid(), CategoryId = Guid.NewGuid(), LicenseKeyStr = "3001", SearchFilter = "ab",
                ReadCategories = true, ReadElements = false, Language = DictionaryRequestBodyDto.EnglishLanguage,
            };
            // Reusing the same reader shows that explicit values overwrite what the previous read
            // left.
            Assert.True(read.ReadXmlFromString(request.WriteXmlToString()));
            Assert.Equal((request.DictionaryId, request.CategoryId, true, false, "en", "3001", "ab"),
                (read.DictionaryId, read.CategoryId, read.ReadCategories, read.ReadElements, read.Language, read.LicenseKeyStr, read.SearchFilter));

            // dictionaryId is required and must parse as a GUID; either failure makes the reader
            // return false.
            Assert.False(read.ReadXmlFromString("<dictionaryRequest machineName='n' machineKey='k' machineUICulture='ru' />"));
            Assert.False(read.ReadXmlFromString("<dictionaryRequest machineName='n' machineKey='k' machineUICulture='ru' dictionaryId='x' />"));
        }

        [Fact]
        public void DictionaryResponse_KeepsElementTextMarkupAndCategories()
        {
            var parent = Guid.NewGuid();
            var response = new DictionaryResponseBodyDto { IsTruncated = true, ErrorCode = (int)DictionaryErrorCodes.DictionaryNotFound };
            // The value holds the XML special characters &, <, > and a double quote, which must
            // survive escaping unchanged.
            response.AddElement(new DictionaryElementDto { DisplayName = "e", Value = "a & b < c > \"d\"" });
            response.AddCategory(new DictionaryCategoryDto { Id = parent, DisplayName = "top" });
            response.AddCategory(new DictionaryCategoryDto { Id = Guid.NewGuid(), DisplayName = "child", ParentId = parent });

            var read = new DictionaryResponseBodyDto();
            Assert.True(read.ReadXmlFromString(response.WriteXmlToString()));
            // IsTruncated and the error code survive the round trip; DictionaryNotFound reads back
            // as 1002.
            Assert.Equal((true, 1002), (read.IsTruncated, read.ErrorCode));
            Assert.Equal("a & b < c > \"d\"", read.Elements.Single().Value);
            // A category without a parent reads back with a null ParentId rather than an empty
            // GUID.
            Assert.Null(read.Categories.Single(c => c.DisplayName == "top").ParentId);
            Assert.Equal(parent, read.Categories.Single(c => c.DisplayName == "child").ParentId);

            // markup inside an element is kept as XML
            Assert.True(read.ReadXmlFromString("<dictionaryResponse><elements><el n='m'><b>bold</b></el></elements></dictionaryResponse>"));
            Assert.Equal("<b>bold</b>", read.Elements.Single().Value);
            // A category element without an id attribute fails the whole read.
            Assert.False(read.ReadXmlFromString("<dictionaryResponse><categories><cat n='no id' /></categories></dictionaryResponse>"));
        }

        [Fact]
        public void UpdateRequest_KeepsPackageTypeAndInstalledDate()
        {
            // Beta is stored as code 1, and the installed date keeps its seconds.
            var request = new UpdateRequestBodyDto { PackageTypeCode = (int)PackageTypeCodes.Beta, InstalledPackageDate = new DateTime(2024, 5, 6, 7, 8, 9) };
            var read = new UpdateRequestBodyDto();
            Assert.True(read.ReadXmlFromString(request.WriteXmlToString()));
            Assert.Equal((request.MachineKey, 1, (DateTime?)new DateTime(2024, 5, 6, 7, 8, 9)), (read.MachineKey, read.PackageTypeCode, read.InstalledPackageDate));

            // A default request writes no installed date and reads back as the Stable package
            // type.
            Assert.True(read.ReadXmlFromString(new UpdateRequestBodyDto().WriteXmlToString()));
            Assert.Equal(((int)PackageTypeCodes.Stable, (DateTime?)null), (read.PackageTypeCode, read.InstalledPackageDate));
            // the machine name is required and an empty one counts as missing
            Assert.False(read.ReadXmlFromString(new UpdateRequestBodyDto { MachineName = "" }.WriteXmlToString()));
        }

        [Fact]
        public void Zip_RoundTripsAndRefusesBadInput()
        {
            var request = new UpdateRequestBodyDto { LicenseKeyStr = "3001" };
            var read = new UpdateRequestBodyDto();
            // The zipped form carries the same XML, so fields such as LicenseKeyStr come back as
            // they were written.
            Assert.True(read.ReadXmlFromZip(request.WriteXmlToZip()));
            Assert.Equal("3001", read.LicenseKeyStr);
            Assert.Equal("abc", MessageBodyBase.DecompressString(MessageBodyBase.CompressString("abc")));
            // CompressString's output starts with the uncompressed length as four little-endian
            // bytes, 3 for abc, followed by the compressed data.
            Assert.Equal(new byte[] { 3, 0, 0, 0 }, Convert.FromBase64String(MessageBodyBase.CompressString("abc")).Take(4));

            Assert.False(read.ReadXmlFromZip("not base64!"));
            // An impossible length prefix of four 0xff bytes is refused.
            Assert.False(read.ReadXmlFromZip(Convert.ToBase64String(new byte[] { 0xff, 0xff, 0xff, 0xff, 1 })));
            // Validly zipped but cut-off XML still fails, because the XML reader rejects it.
            Assert.False(read.ReadXmlFromZip(MessageBodyBase.CompressString("<updateRequest")));
            // fewer than four bytes, and a length followed by bytes that are not GZip
            Assert.False(read.ReadXmlFromZip(Convert.ToBase64String(new byte[] { 3, 0 })));
            Assert.False(read.ReadXmlFromZip(Convert.ToBase64String(new byte[] { 3, 0, 0, 0, 1, 2, 3, 4 })));
            // Null input throws instead of returning false.
            Assert.Throws<ArgumentNullException>(() => read.ReadXmlFromZip(null));
        }

        [Fact]
        public void MachineKey_IsTheMachineHashEveryTime()
        {
            // The key must be stable: each call and GetMachineHash give the same value.
            var key = EnvironmentHelper.CurrentMachineKey();
            Assert.Matches("^[0-9a-f]{32}$", key);
            Assert.Equal(key, EnvironmentHelper.CurrentMachineKey());
            Assert.Equal(key, EnvironmentHelper.GetMachineHash());
        }
    }
}
