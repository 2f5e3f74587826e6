/*
 * xUnit tests for KCD certification: each test instance writes a small drawing.kcd into its own
 * temporary folder, and Dispose deletes that folder with everything in it. Most tests go through
 * the string-returning ZalneRelCertHash API and compare its result with "OK" or with the Message
 * of a newly built exception. Others call KcdCertManager directly with a fixed clock so they can
 * catch its thrown exceptions. The certificate always sits beside the drawing, at the same path
 * plus ".cert".
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using KcdCert.Dto;
using KcdCert.Exceptions;
using KcdCert.Extensions;
using KcdCert.Managers;
using KcdCert.Providers;
using Xunit;
using ZalneRel;

namespace Security.Tests
{
    public class KcdCertTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor, so _kcdFile can be built from this
        /// folder; xUnit makes a new instance for each test, so no test sees another test's files.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly string _kcdFile;

        public KcdCertTests()
        {
            _kcdFile = Path.Combine(_folder, "drawing.kcd");
            File.WriteAllText(_kcdFile, "KCD drawing");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Returns one fixed instant so a test can predict the certificate Timestamp exactly.
        /// </summary>
        private class FixedDateTimeProvider : IDateTimeProvider
        {
            private readonly DateTime _now;

            public FixedDateTimeProvider(DateTime now)
            {
                _now = now;
            }

            public DateTime Now()
            {
                return _now;
            }
        }

        [Fact]
        public void Job1_CreateWritesCertWithFileNameChangeNumberAndSeal()
        {
            // A read-only drawing shows that creating a cert only needs to read the KCD file.
            File.SetAttributes(_kcdFile, FileAttributes.ReadOnly);
            Assert.Equal("OK", ZalneRelCertHash.CreateKcdCertForFile(_kcdFile, "12"));

            var certFile = _kcdFile + ".cert";
            var xml = File.ReadAllText(certFile);
            Assert.Contains("<CertyfikatPoprawnosciPlikuDoModyfikacji", xml);
            Assert.Contains("Wersja=\"92.1\"", xml);
            var cert = certFile.DeserializeFromFile();
            Assert.Equal("drawing.kcd", cert.KcdFileName);
            Assert.Equal("12", cert.ChangeNumber);
            // Rebuilds the seal independently: the UTF-8 text of change number, sortable timestamp
            // and file name joined by dots, e.g. "12.2026-01-02T03:04:05.drawing.kcd", followed by
            // the raw file bytes, then hashed with SHA-256 and Base64-encoded.
            var sealedBytes = Encoding.UTF8.GetBytes($"12.{cert.Timestamp:s}.drawing.kcd")
                .Concat(File.ReadAllBytes(_kcdFile)).ToArray();
            Assert.Equal(Convert.ToBase64String(SHA256.HashData(sealedBytes)), cert.Hash);
        }

        [Fact]
        public void Job2_VerifyTurboEWIDAcceptsTheChangeNumberOrNone()
        {
            ZalneRelCertHash.CreateKcdCertForFile(_kcdFile, "12");
            // Both files are read-only, so verification must not need to write either one.
            File.SetAttributes(_kcdFile, FileAttributes.ReadOnly);
            File.SetAttributes(_kcdFile + ".cert", FileAttributes.ReadOnly);

            Assert.Equal("OK", ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, "12"));
            // An empty change number also passes, so the comparison with "12" is skipped rather
            // than failed.
            Assert.Equal("OK", ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, ""));
        }

        [Fact]
        public void Job3_VerifyInterMAPAcceptsUnchangedFile()
        {
            ZalneRelCertHash.CreateKcdCertForFile(_kcdFile, "12");

            KcdCertFileManagerFactory.CreateIKcdCertFileManager().VerifyKcdCertForFileInterMAP(_kcdFile);
        }

        [Fact]
        public void Verify_ReturnsMismatchWhenFileOrChangeNumberChanged()
        {
            ZalneRelCertHash.CreateKcdCertForFile(_kcdFile, "12");
            // The API returns messages instead of throwing, so a mismatch is recognised by
            // comparing with a new exception's Message.
            var mismatch = new KcdCertIncompatibleHashException().Message;

            Assert.Equal(mismatch, ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, "13"));
            // Appending text changes the hashed bytes while the certificate stays the same.
            File.AppendAllText(_kcdFile, " changed");
            Assert.Equal(mismatch, ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, "12"));
        }

        [Fact]
        public void Verify_ReturnsNotExistsOrInvalidContentForBadCert()
        {
            // No .cert file exists yet at this point.
            Assert.Equal(new KcadCertFileNotExists().Message, ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, "12"));

            File.WriteAllText(_kcdFile + ".cert", "not a certificate");
            Assert.StartsWith("Plik z certyfikatem kcd ma niepoprawną strukturę:",
                ZalneRelCertHash.VerifyKcdCertForFile(_kcdFile, "12"));
        }

        [Fact]
        public void Create_ReturnsErrorMessageForMissingKcdFile()
        {
            var missing = Path.Combine(_folder, "missing.kcd");

            Assert.Contains("missing.kcd", ZalneRelCertHash.CreateKcdCertForFile(missing, "12"));
            // A failed create must not leave a certificate behind.
            Assert.False(File.Exists(missing + ".cert"));
        }

        [Fact]
        public void Seal_CoversTheProvidersTimestamp()
        {
            var now = new DateTime(2026, 1, 2, 3, 4, 5);
            var manager = new KcdCertManager(new FixedDateTimeProvider(now));
            using (var kcd = new MemoryStream(Encoding.UTF8.GetBytes("KCD drawing")))
            {
                var cert = manager.ComputeKcdCertForStream("drawing.kcd", kcd, "12");
                Assert.Equal(now, cert.Timestamp);

                // Moving the timestamp by one second changes the text prefix that is hashed, so
                // the stored Hash no longer matches.
                cert.Timestamp = now.AddSeconds(1);
                Assert.Throws<KcdCertIncompatibleHashException>(() => manager.VerifyKcdCertForStream(kcd, cert));
            }
        }

        [Fact]
        public void ValidateCertContent_RejectsEmptyCertSealVersionOrChangeNumber()
        {
            var manager = new KcdCertManager(new DateTimeProvider());

            Assert.Throws<KcdCertInvalidContentException>(() => manager.ValidateCertContent(null));
            // Each DTO leaves a different field empty or zero, and ParamName shows which check
            // rejected it.
            Assert.Equal("Hash", Assert.Throws<ArgumentOutOfRangeException>(() =>
                manager.ValidateCertContent(new CertContentDto { ChangeNumber = "12" })).ParamName);
            Assert.Equal("Version", Assert.Throws<ArgumentOutOfRangeException>(() =>
                manager.ValidateCertContent(new CertContentDto { Hash = "x", ChangeNumber = "12", Version = 0 })).ParamName);
            Assert.Equal("ChangeNumber", Assert.Throws<ArgumentOutOfRangeException>(() =>
                manager.ValidateCertContent(new CertContentDto { Hash = "x" })).ParamName);
        }
    }
}
